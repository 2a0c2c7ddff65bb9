/*
 * Holds an ILegacyDocumentService supplied through the constructor. The class declares no action
 * methods of its own.
 */
using ContractManager.Contract.Services;
using System.Net.Http;
using System.Web.Http;

namespace ContractManager.Api.Controllers
{
    public class LegacyController : ApiController
    {
        private readonly ILegacyDocumentService _legacyDocumentService = null;

        public LegacyController(ILegacyDocumentService legacyDocumentService)
        {
            _legacyDocumentService = legacyDocumentService;
        }

    }
}
