using System;
using Amazon;
using Amazon.S3;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Http;
using ContractManager.Api;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Unity.WebApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ContractManager.Tests
{
    /// <summary>
    /// The program's own Web API wiring (WebApiConfig, UnityConfig, Global's JSON settings) over a
    /// fresh SQLite database made from the schema and seed scripts, run in memory.
    /// </summary>
    public class TestHost : IDisposable
    {
        public const string AdminName = "admin";
        public const string AdminPassword = "ChangeMe!123";

        public HttpClient Client { get; }
        public string Token { get; set; }
        public string DataDirectory { get; }

        /// <summary>
        /// Mono's System.Web replaces the process's configuration system with one that needs an
        /// ASP.NET host once HttpContext.Current is set; keep the app.config one instead.
        /// </summary>
        private static readonly FieldInfo ConfigSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly object ClientConfigSystem = ReadClientConfigSystem();

        private static object ReadClientConfigSystem()
        {
            var unused = ConfigurationManager.AppSettings;
            var clientConfigSystem = ConfigSystem.GetValue(null);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
            ConfigSystem.SetValue(null, clientConfigSystem);
            return clientConfigSystem;
        }

        public TestHost(bool uat = true)
        {
            SetSetting("Environment", uat ? "UAT" : "PROD");
            DataDirectory = Path.Combine(Path.GetTempPath(), "cm-tests-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(DataDirectory);
            AppDomain.CurrentDomain.SetData("DataDirectory", DataDirectory);
            foreach (var script in new[] { "schema.sql", "seed.sql" })
                Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", script)));
            CacheManager.Clear();
            Context.Instance = null;

            var config = new HttpConfiguration();
            WebApiConfig.Configure(config);
            config.DependencyResolver = new UnityDependencyResolver(UnityConfig.GetConfiguredContainer());
            config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            config.MessageHandlers.Add(new CurrentHttpContextHandler());
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            // Not disposing the server keeps the configuration's resolver, and with it the shared
            // Unity container, undisposed for the next host.
            Client = new HttpClient(new HttpServer(config), false) { BaseAddress = new Uri("http://localhost/") };
        }

        /// <summary>Runs SQL on the test database (rows a test needs).</summary>
        public void Sql(string sql)
        {
            Run(sql, command => command.ExecuteNonQuery());
        }

        /// <summary>The entity type, entity id and old values of the newest audit row.</summary>
        public string LastLog() => (string)Scalar("SELECT EntityType || ' ' || EntityId || ' ' || IFNULL(OldValues, '') FROM Logs ORDER BY Id DESC LIMIT 1");

        public object Scalar(string sql)
        {
            return Run(sql, command => command.ExecuteScalar());
        }

        private T Run<T>(string sql, Func<SQLiteCommand, T> execute)
        {
            using (var connection = new SQLiteConnection("data source=" + DataDirectory + "ContractManager.db;foreign keys=True;BinaryGUID=False"))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                return execute(command);
            }
        }

        /// <summary>Signs in through api/Accounts/Login (UAT) and keeps the token for later calls.</summary>
        public string Login(string userName = AdminName, string password = AdminPassword)
        {
            return Token = (string)Post("api/Accounts/Login", new { userName, password })["authToken"];
        }

        public HttpResponseMessage Raw(HttpMethod method, string url, object body = null, Action<HttpRequestMessage> prepare = null)
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            if (Token != null)
                request.Headers.Add("x-access-token", Token);
            prepare?.Invoke(request);
            return Client.SendAsync(request).Result;
        }

        /// <summary>Sends a request and reads the ApiResult body, which must come with HTTP 200.</summary>
        public JObject Send(HttpMethod method, string url, object body = null, Action<HttpRequestMessage> prepare = null)
        {
            var response = Raw(method, url, body, prepare);
            var text = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, method + " " + url + ": " + (int)response.StatusCode + " " + text);
            return JObject.Parse(text);
        }

        public JToken Data(HttpMethod method, string url, object body = null, Action<HttpRequestMessage> prepare = null)
        {
            var result = Send(method, url, body, prepare);
            Assert.True((bool)result["isSuccess"], method + " " + url + ": " + result["message"]);
            return result["data"];
        }

        public JToken Get(string url) => Data(HttpMethod.Get, url);
        public JToken Post(string url, object body = null) => Data(HttpMethod.Post, url, body);
        public JToken Put(string url, object body) => Data(HttpMethod.Put, url, body);

        /// <summary>Posts a file as a multipart form would, into HttpContext.Current.Request.Files.</summary>
        public JToken Upload(string url, string name, byte[] bytes)
        {
            return Data(HttpMethod.Post, url, null, request => request.Properties["file"] = PostedFile(name, bytes));
        }

        /// <summary>
        /// A client of the moto S3 stand-in (AWS_ENDPOINT_URL_S3), with the bucket of the
        /// AWS.Bucket.name setting made by a plain PUT, as the code does not make it.
        /// </summary>
        public static AmazonS3Client S3()
        {
            using (var http = new HttpClient())
                http.PutAsync(Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL_S3") + "/" + ConfigurationManager.AppSettings["AWS.Bucket.name"], null).Wait();
            return new AmazonS3Client("test", "test", new AmazonS3Config { RegionEndpoint = RegionEndpoint.USEast1 });
        }

        /// <summary>HttpPostedFile has only an internal constructor (name, content type, stream, offset, length) under Mono.</summary>
        public static HttpPostedFile PostedFile(string name, byte[] bytes) =>
            (HttpPostedFile)Activator.CreateInstance(typeof(HttpPostedFile), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { name, "application/octet-stream", new MemoryStream(bytes), 0L, (long)bytes.Length }, null);

        /// <summary>
        /// Sets an appSettings value for this process (the settings are read on every call). Mono
        /// builds ConfigurationManager.AppSettings anew on each read from the loaded configuration,
        /// so the value is set there.
        /// </summary>
        public static void SetSetting(string key, string value)
        {
            var configuration = (System.Configuration.Configuration)ClientConfigSystem.GetType().GetField("cfg", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ClientConfigSystem);
            var settings = ((AppSettingsSection)configuration.GetSection("appSettings")).Settings;
            settings.Remove(key);
            settings.Add(key, value);
        }

        public void Dispose()
        {
            Client.Dispose();
            Context.Instance = null;
            SetSetting("Environment", "UAT");
        }

        /// <summary>The controllers read HttpContext.Current (query string, files), as under ASP.NET.</summary>
        private class CurrentHttpContextHandler : DelegatingHandler
        {
            protected override System.Threading.Tasks.Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            {
                var uri = request.RequestUri;
                HttpContext.Current = new HttpContext(new HttpRequest("", uri.GetLeftPart(UriPartial.Path), uri.Query.TrimStart('?')), new HttpResponse(new StringWriter()));
                ConfigSystem.SetValue(null, ClientConfigSystem);
                if (request.Properties.TryGetValue("file", out var file))
                    typeof(HttpFileCollection).GetMethod("AddFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(HttpContext.Current.Request.Files, new[] { "file", file });
                return base.SendAsync(request, cancellationToken);
            }
        }
    }
}
