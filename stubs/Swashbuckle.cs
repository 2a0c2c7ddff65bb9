// Stands in for the Swashbuckle.Core package (not served here): EnableSwagger / EnableSwaggerUi with the
// members SwaggerConfig uses. GET swagger/docs/{apiVersion} answers a Swagger 2.0 document built from
// Web API's ApiExplorer at request time; GET swagger/ui/index answers a plain HTML list of its operations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Swashbuckle.Swagger;

namespace Swashbuckle.Swagger
{
    /// <summary>
    /// Has only these five fields; Swashbuckle's Parameter also carries schema, format, items and
    /// more.
    /// </summary>
    public class Parameter
    {
        public string name;
        public string @in;
        public string description;
        public bool required;
        public string type;
    }

    /// <summary>
    /// Only a summary and parameters reach a filter here; Swashbuckle's Operation also exposes
    /// tags, operationId, responses and others.
    /// </summary>
    public class Operation
    {
        public string summary;
        public IList<Parameter> parameters = new List<Parameter>();
    }

    public interface IOperationFilter
    {
        void Apply(Operation operation, ApiDescription apiDescription);
    }
}

namespace Swashbuckle.Application
{
    public static class HttpConfigurationExtensions
    {
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure)
        {
            var docsConfig = new SwaggerDocsConfig();
            configure(docsConfig);
            httpConfig.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null, new SwaggerDocsHandler(docsConfig, false));
            return new SwaggerEnabledConfiguration(httpConfig, docsConfig);
        }
    }

    public class SwaggerEnabledConfiguration
    {
        private readonly HttpConfiguration httpConfig;
        private readonly SwaggerDocsConfig docsConfig;

        public SwaggerEnabledConfiguration(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig)
        {
            this.httpConfig = httpConfig;
            this.docsConfig = docsConfig;
        }

        public void EnableSwaggerUi(Action<SwaggerUiConfig> configure)
        {
            configure(new SwaggerUiConfig());
            // Every path under swagger/ui, not just index, answers the same generated page.
            httpConfig.Routes.MapHttpRoute("swagger_ui", "swagger/ui/{*assetPath}", null, null, new SwaggerDocsHandler(docsConfig, true));
        }
    }

    /// <summary>
    /// Empty, so the callback passed to EnableSwaggerUi can set nothing, unlike Swashbuckle's
    /// class, which holds many UI settings.
    /// </summary>
    public class SwaggerUiConfig
    {
    }

    public class SwaggerDocsConfig
    {
        internal string Version;
        internal string Title;
        internal readonly List<string> XmlCommentsPaths = new List<string>();
        internal readonly List<Func<IOperationFilter>> OperationFilters = new List<Func<IOperationFilter>>();

        public void SingleApiVersion(string version, string title)
        {
            Version = version;
            Title = title;
        }

        public void IncludeXmlComments(string filePath)
        {
            // The path may be written with Windows separators.
            XmlCommentsPaths.Add(filePath.Replace('\\', Path.DirectorySeparatorChar));
        }

        public void OperationFilter(Func<IOperationFilter> factory)
        {
            OperationFilters.Add(factory);
        }
    }

    internal class SwaggerDocsHandler : HttpMessageHandler
    {
        private readonly SwaggerDocsConfig docsConfig;
        private readonly bool ui;

        public SwaggerDocsHandler(SwaggerDocsConfig docsConfig, bool ui)
        {
            this.docsConfig = docsConfig;
            this.ui = ui;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var docs = BuildDocs(request);
            var content = ui
                ? new StringContent(BuildUi(docs), Encoding.UTF8, "text/html")
                : new StringContent(docs.ToString(), Encoding.UTF8, "application/json");
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = content });
        }

        private JObject BuildDocs(HttpRequestMessage request)
        {
            var summaries = docsConfig.XmlCommentsPaths.Where(File.Exists)
                .SelectMany(p => XDocument.Load(p).Descendants("member"))
                .GroupBy(m => (string)m.Attribute("name"))
                .ToDictionary(g => g.Key, g => Regex.Replace((string)g.First().Element("summary") ?? "", @"\s+", " ").Trim());

            var paths = new JObject();
            foreach (var api in request.GetConfiguration().Services.GetApiExplorer().ApiDescriptions)
            {
                var relativePath = api.RelativePath.Split('?')[0];
                var operation = new Operation();
                var method = (api.ActionDescriptor as ReflectedHttpActionDescriptor)?.MethodInfo;
                if (method != null)
                    summaries.TryGetValue(XmlMemberName(method), out operation.summary);
                foreach (var p in api.ParameterDescriptions.Where(p => p.Source != ApiParameterSource.Unknown))
                {
                    var inPath = relativePath.Contains("{" + p.Name + "}");
                    operation.parameters.Add(new Parameter
                    {
                        name = p.Name,
                        @in = p.Source == ApiParameterSource.FromBody ? "body" : inPath ? "path" : "query",
                        description = p.Documentation,
                        required = inPath || p.Source == ApiParameterSource.FromBody || !p.ParameterDescriptor.IsOptional,
                        type = SwaggerType(p.ParameterDescriptor.ParameterType)
                    });
                }
                docsConfig.OperationFilters.ForEach(f => f().Apply(operation, api));

                var path = "/" + relativePath;
                if (paths[path] == null) paths[path] = new JObject();
                // Each operation lists only a 200 response without a schema, and the document has
                // no definitions, where Swashbuckle describes models and response types.
                paths[path][api.HttpMethod.Method.ToLowerInvariant()] = new JObject
                {
                    ["tags"] = new JArray(api.ActionDescriptor.ControllerDescriptor.ControllerName),
                    ["operationId"] = api.ActionDescriptor.ControllerDescriptor.ControllerName + "_" + api.ActionDescriptor.ActionName,
                    ["summary"] = operation.summary,
                    ["parameters"] = new JArray(operation.parameters.Select(p =>
                    {
                        var o = new JObject { ["name"] = p.name, ["in"] = p.@in, ["description"] = p.description, ["required"] = p.required };
                        // Every body parameter gets a bare object schema rather than one built
                        // from its model type.
                        if (p.@in == "body") o["schema"] = new JObject { ["type"] = "object" };
                        else o["type"] = p.type;
                        return o;
                    })),
                    ["responses"] = new JObject { ["200"] = new JObject { ["description"] = "OK" } }
                };
            }

            return new JObject
            {
                ["swagger"] = "2.0",
                ["info"] = new JObject { ["version"] = docsConfig.Version, ["title"] = docsConfig.Title },
                ["host"] = request.RequestUri.Authority,
                ["schemes"] = new JArray(request.RequestUri.Scheme),
                ["paths"] = paths
            };
        }

        private string BuildUi(JObject docs)
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html><html><head><title>").Append(WebUtility.HtmlEncode((string)docs["info"]["title"])).Append("</title></head><body>");
            html.Append("<h1>").Append(WebUtility.HtmlEncode((string)docs["info"]["title"])).Append("</h1>");
            html.Append("<p><a href=\"../docs/").Append(WebUtility.HtmlEncode((string)docs["info"]["version"])).Append("\">Swagger 2.0 document</a></p><table>");
            foreach (var path in ((JObject)docs["paths"]).Properties())
                foreach (var op in ((JObject)path.Value).Properties())
                {
                    var parameters = string.Join(", ", op.Value["parameters"].Select(p => (string)p["name"] + " (" + (string)p["in"] + ")"));
                    html.Append("<tr><td>").Append(op.Name.ToUpperInvariant()).Append("</td><td>").Append(WebUtility.HtmlEncode(path.Name))
                        .Append("</td><td>").Append(WebUtility.HtmlEncode((string)op.Value["summary"]))
                        .Append("</td><td>").Append(WebUtility.HtmlEncode(parameters)).Append("</td></tr>");
                }
            return html.Append("</table></body></html>").ToString();
        }

        /// <summary>
        /// Anything but bool and these numbers becomes string, enums, dates and collections
        /// included, with no format such as int32, which Swashbuckle adds.
        /// </summary>
        private static string SwaggerType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool)) return "boolean";
            if (type == typeof(int) || type == typeof(long) || type == typeof(short)) return "integer";
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal)) return "number";
            return "string";
        }

        // The member name the C# compiler writes into the XML documentation file, e.g. M:N.T.Get(System.Int32).
        private static string XmlMemberName(MethodInfo method)
        {
            var parameters = method.GetParameters();
            var name = "M:" + XmlTypeName(method.DeclaringType) + "." + method.Name;
            return parameters.Length == 0 ? name : name + "(" + string.Join(",", parameters.Select(p => XmlTypeName(p.ParameterType))) + ")";
        }

        private static string XmlTypeName(Type type)
        {
            if (!type.IsGenericType) return type.FullName.Replace('+', '.');
            var definition = type.GetGenericTypeDefinition().FullName;
            return definition.Substring(0, definition.IndexOf('`')).Replace('+', '.') + "{" + string.Join(",", type.GetGenericArguments().Select(XmlTypeName)) + "}";
        }
    }
}
