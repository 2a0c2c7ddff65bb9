/*
 * Exports the users chosen by a user filter into a memory stream.
 */
using ContractManager.Contract.QueryFilters;
using System.IO;

namespace ContractManager.Contract.Exporters
{
    public interface IUsersExporter
    {
        MemoryStream Export(UserQueryFilter filter);
    }
}
