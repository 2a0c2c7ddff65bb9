/*
 * Configures Web API routing, with attribute routes first and then the convention route, and adds
 * the WebApiAuth filter to every Web API action.
 */
using ContractManager.Api.Common;
using Newtonsoft.Json.Serialization;
using System.Web.Http;

namespace ContractManager.Api
{
    public class WebApiConfig
    {
        public static void Configure(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
            // With this template, api/Orders/5 selects OrdersController with id 5, and api/Orders
            // also matches because id is optional.
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
            config.Filters.Add(new WebApiAuth());
        }


    }
}
