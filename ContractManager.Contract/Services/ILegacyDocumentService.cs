/*
 * Resolves a document model from its old id rather than a current id.
 */
using ContractManager.Contract.Models;

namespace ContractManager.Contract.Services
{
    public interface ILegacyDocumentService
    {
        DocumentModel Get(int oldId);
    }
}
