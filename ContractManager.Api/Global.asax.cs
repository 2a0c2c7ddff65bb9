/*
 * Runs once at application start to set the TLS version for outgoing connections, register areas,
 * routes and filters for Web API and MVC, and fix the JSON output format.
 */
using System;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using ContractManager.Api.Common;
using Newtonsoft.Json.Serialization;

namespace ContractManager.Api
{
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            // This is a process-wide setting for outgoing connections made through
            // ServicePointManager, and it replaces the allowed protocol set rather than adding to
            // it.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            AreaRegistration.RegisterAllAreas();
            GlobalConfiguration.Configure(WebApiConfig.Configure);
            RegisterFilters(GlobalFilters.Filters);
            App_Start.RouteConfig.RegisterRoutes(RouteTable.Routes);

            System.Web.Http.HttpConfiguration config = GlobalConfiguration.Configuration;
            GlobalConfiguration.Configuration.Filters.Add(new WebApiAuth());
            // Json.NET stays the serializer and writes property names in camel case.
            config.Formatters.JsonFormatter.SerializerSettings.ContractResolver =
                new CamelCasePropertyNamesContractResolver();
            config.Formatters.JsonFormatter.UseDataContractJsonSerializer = false;
        }

        public static void RegisterFilters(GlobalFilterCollection filters)
        {
            // This collection holds MVC filters; Web API actions get the WebApiAuth filter
            // registered on the HttpConfiguration instead.
            filters.Add(new AuthFilter());
        }
    }
}
