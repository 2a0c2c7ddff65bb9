using System.Web.Http.Description;
using Swashbuckle.Application;
using Swashbuckle.Swagger;

namespace ContractManager.Api.Common
{
    /// <summary>
    /// A request header listed as a parameter of every operation in the API documentation.
    /// </summary>
    public class SwaggerHeaderParameter : IOperationFilter
    {
        public string Description { get; set; }

        /// <summary>Identifies the parameter in the documentation settings; the header sent is <see cref="Name"/>.</summary>
        public string Key { get; set; }

        public string Name { get; set; }

        /// <summary>Adds the header parameter to every operation of the documentation.</summary>
        public void Apply(SwaggerDocsConfig c)
        {
            c.OperationFilter(() => this);
        }

        public void Apply(Operation operation, ApiDescription apiDescription)
        {
            operation.parameters.Add(new Parameter
            {
                name = Name,
                @in = "header",
                description = Description,
                required = false,
                type = "string"
            });
        }
    }
}
