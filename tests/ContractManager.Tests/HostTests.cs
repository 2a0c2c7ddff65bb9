/*
 * Runs the whole application in a second AppDomain and sends it requests as a web server would.
 * AspNetHost creates the domain over the application's folder and the test database's data
 * directory. It sets the hosting values, runs ApplicationHost.SetHostingEnvironment inside the
 * domain and then creates an AspNetApp there. AspNetApp.Send passes one request to HttpRuntime and
 * waits for the end of the request. It returns the status, the headers, an empty line and the body
 * as one string. The TestHost is created first and disposed last, so the database outlives the
 * domain.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using ContractManager.Utilities.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ContractManager.Tests
{
    /// <summary>
    /// The real application (Global.Application_Start, the WebActivatorEx start methods, MVC with the
    /// Razor views, Web API and the docs) run in its own ASP.NET application domain in this process.
    /// </summary>
    public class HostTests
    {
        [Fact]
        public void HomePageShowsTheSignedInUserAndSendsOthersToTheErrorPage()
        {
            using (var host = new TestHost(uat: false))
            using (var app = new AspNetHost(host.DataDirectory))
            {
                // Changes the Environment setting before the first request reaches the
                // application.
                app.App.SetSetting("Environment", "PROD");
                var page = app.App.Send("/", "SMUSER", "admin@example.com");
                // Send's answer starts with the status code.
                Assert.StartsWith("200", page);
                Assert.Contains("Signed in as Admin Admin", page);
                Assert.Contains("Set-Cookie: _gh_sess=" + TextHelper.EncryptDecrypt(host.Scalar("SELECT Token FROM Users WHERE Id = 1").ToString()), page);

                // With no SMUSER header the redirect is to an absolute URL with port 8080. With an
                // unknown user, the Location below is the relative path.
                Assert.Contains("Location: http://127.0.0.1:8080/Home/Error", app.App.Send("/"));
                Assert.Contains("Location: /Home/Error", app.App.Send("/", "SMUSER", "nobody"));
                // The error page itself is served with no one signed in.
                Assert.Contains("You are not authorized to use this application", app.App.Send("/Home/Error"));
            }
        }

        [Fact]
        public void DocsListEveryOperationWithTheTokenHeaderAndItsSummary()
        {
            using (var host = new TestHost())
            using (var app = new AspNetHost(host.DataDirectory))
            {
                var docs = app.App.Send("/swagger/docs/v1");
                // The JSON body starts after the first empty line, which Send puts after the
                // headers. JObject.Parse skips the leading newlines.
                var login = JObject.Parse(docs.Substring(docs.IndexOf("\n\n", StringComparison.Ordinal)))["paths"]["/api/Accounts/Login"]["post"];
                Assert.Equal("Login into program", (string)login["summary"]);
                // The Login operation documents an x-access-token header parameter.
                Assert.Contains(login["parameters"], p => (string)p["name"] == "x-access-token" && (string)p["in"] == "header");
                Assert.Contains("/api/Accounts/Login", app.App.Send("/swagger/ui/index"));
            }
        }
    }

    public sealed class AspNetHost : IDisposable
    {
        public AppDomain Domain { get; }
        public AspNetApp App { get; }

        /// <summary>Sets up the application's domain as System.Web.Hosting.ApplicationHost.CreateApplicationHost does, over a test database.</summary>
        public AspNetHost(string dataDirectory)
        {
            // Goes up five folders from the test output folder to the ContractManager.Api project.
            // The trailing "/" is needed because "Web.config" is appended directly.
            var appPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../ContractManager.Api")) + "/";
            // A new id for each host, used as the domain name, the application name and the
            // hosting ids.
            var id = "cm-" + Guid.NewGuid().ToString("N");
            // DynamicBase, under the test's data directory, is where ASP.NET writes the files it
            // compiles. It is created before the domain.
            var setup = new AppDomainSetup { ApplicationBase = appPath, ConfigurationFile = appPath + "Web.config", PrivateBinPath = "bin", PrivateBinPathProbe = "*", DisallowCodeDownload = true, ApplicationName = id, DynamicBase = Path.Combine(dataDirectory, "aspnet") };
            Directory.CreateDirectory(setup.DynamicBase);
            Domain = AppDomain.CreateDomain(id, null, setup);
            // Values read inside the new domain. DataDirectory is the value ADO.NET substitutes
            // for |DataDirectory| in connection strings. The install directory is the folder
            // holding mscorlib.
            var data = new Dictionary<string, string> { { ".appDomain", "*" }, { ".appPath", appPath }, { ".appVPath", "/" }, { ".appId", id }, { ".domainId", id }, { ".hostingVirtualPath", "/" },
                { ".hostingInstallDir", Path.GetDirectoryName(typeof(object).Assembly.CodeBase) }, { "DataDirectory", dataDirectory }, { ".:!MonoAspNetHostedApp!:.", "yes" } };
            foreach (var pair in data)
                Domain.SetData(pair.Key, pair.Value);
            // Calls the non-public static SetHostingEnvironment inside the new domain, after the
            // domain data above has been set and before the AspNetApp is created there.
            Domain.DoCallBack((CrossAppDomainDelegate)Delegate.CreateDelegate(typeof(CrossAppDomainDelegate), typeof(ApplicationHost).GetMethod("SetHostingEnvironment", BindingFlags.Static | BindingFlags.NonPublic)));
            // The test assembly is not in the application's bin, so it is loaded from its own path.
            App = (AspNetApp)Domain.CreateInstanceFromAndUnwrap(typeof(AspNetApp).Assembly.Location, typeof(AspNetApp).FullName);
        }

        public void Dispose()
        {
            // Unloading the domain raises DomainUnload there, which is where ActivationManager
            // runs the shutdown methods.
            AppDomain.Unload(Domain);
        }
    }

    /// <summary>Runs in the application's domain: hands requests to HttpRuntime as a web server does.</summary>
    public class AspNetApp : MarshalByRefObject
    {
        /// <summary>Sets an appSettings value in the application's domain, where ASP.NET keeps one read-only collection.</summary>
        public void SetSetting(string key, string value)
        {
            var settings = System.Configuration.ConfigurationManager.AppSettings;
            // ASP.NET keeps AppSettings read-only. Clearing the private _readOnly flag of
            // NameObjectCollectionBase lets the assignment below succeed, and the collection stays
            // writable afterwards.
            typeof(NameObjectCollectionBase).GetField("_readOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, false);
            settings[key] = value;
        }

        /// <summary>Answers the status, the response headers and, after an empty line, the body.</summary>
        public string Send(string path, params string[] headers)
        {
            var output = new StringWriter();
            var request = new Request(path, headers, output);
            // ProcessRequest may finish on another thread. Done is set from EndOfRequest, and the
            // wait lasts at most 60 seconds.
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne(TimeSpan.FromSeconds(60));
            return request.Status + "\n" + string.Join("\n", request.ResponseHeaders) + "\n\n" + output;
        }

        /// <summary>
        /// headers is a flat array of name, value, name, value and so on. A trailing name with no
        /// value is ignored because the pair count is Length / 2.
        /// </summary>
        private class Request : SimpleWorkerRequest
        {
            private readonly string[] headers;
            private readonly string path;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public int Status;
            public readonly List<string> ResponseHeaders = new List<string>();

            /// <summary>
            /// The base class gets the page path without its leading "/" and an empty query.
            /// GetRawUrl and GetUriPath give back the path with the "/".
            /// </summary>
            public Request(string path, string[] headers, TextWriter output) : base(path.TrimStart('/'), "", output)
            {
                this.headers = headers;
                this.path = path;
            }

            public override string GetRawUrl() => path;
            public override string GetUriPath() => path;
            /// <summary>
            /// Known headers are looked up by their standard name in the same pair list.
            /// </summary>
            public override string GetKnownRequestHeader(int index) => Header(GetKnownRequestHeaderName(index));
            public override string GetUnknownRequestHeader(string name) => Header(name);
            /// <summary>
            /// Returns the pairs whose name is not a known request header. For ("SMUSER", "x"),
            /// SMUSER has no known index (-1), so the result is [["SMUSER", "x"]].
            /// </summary>
            public override string[][] GetUnknownRequestHeaders() => Enumerable.Range(0, headers.Length / 2).Where(i => GetKnownRequestHeaderIndex(headers[2 * i]) < 0).Select(i => new[] { headers[2 * i], headers[2 * i + 1] }).ToArray();
            /// <summary>
            /// Names match ignoring case, and the first pair wins. The result is null when no pair
            /// has the name.
            /// </summary>
            private string Header(string name) => Enumerable.Range(0, headers.Length / 2).Where(i => string.Equals(headers[2 * i], name, StringComparison.OrdinalIgnoreCase)).Select(i => headers[2 * i + 1]).FirstOrDefault();
            public override void SendStatus(int statusCode, string statusDescription) => Status = statusCode;
            public override void SendKnownResponseHeader(int index, string value) => ResponseHeaders.Add(GetKnownResponseHeaderName(index) + ": " + value);
            public override void SendUnknownResponseHeader(string name, string value) => ResponseHeaders.Add(name + ": " + value);
            /// <summary>
            /// Done is set only after the base class has ended the request, so Send reads a
            /// complete output.
            /// </summary>
            public override void EndOfRequest()
            {
                base.EndOfRequest();
                Done.Set();
            }
        }
    }
}
