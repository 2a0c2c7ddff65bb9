/*
 * Turns on Swagger documentation and its UI for the Web API, and runs before Application_Start
 * through the WebActivatorEx start attribute on the assembly.
 */
using System.Web.Http;

using WebActivatorEx;
using ContractManager.Api;
using System.Reflection;
using Swashbuckle.Application;
using ContractManager.Api.Common;
using System;

[assembly: PreApplicationStartMethod(typeof(SwaggerConfig), "Register")]

namespace ContractManager.Api
{
    public class SwaggerConfig
    {
        public static void Register()
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;
            var tokenHeader = new SwaggerHeaderParameter
            {
                Description = "access token for api",
                Key = "x-access-token",
                Name = "x-access-token"
            };

            GlobalConfiguration.Configuration.
                EnableSwagger(c =>
                {
                    c.SingleApiVersion("v1", "ContractManager.Api");
                    // Hands the x-access-token header description to the Swagger configuration, so
                    // the docs can show where the access token goes.
                    tokenHeader.Apply(c);
                    // The XML documentation file is read from the bin folder under the application
                    // base directory, and the summary comments on the actions come from it.
                    c.IncludeXmlComments(string.Format(@"{0}\bin\ContractManager.Api.XML", AppDomain.CurrentDomain.BaseDirectory));
                }).
                EnableSwaggerUi(c =>
                {
                });
        }
    }
}
