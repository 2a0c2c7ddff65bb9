/*
 * Ties an uploaded HTTP file to a folder id to create a document model. Callers can later page
 * documents through a query filter, download one by id, or delete one by id and get only that id
 * back.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using System.Web;

namespace ContractManager.Contract.Services
{
    public interface IDocumentService
    {
        DocumentModel Create(int folderId, HttpPostedFile file);

        GenericIdModel<int> Delete(int id);

        Page<DocumentModel> Get(DocumentQueryFilter filter);

        DocumentModel Download(int id);
    }
}
