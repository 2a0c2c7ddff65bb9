using ContractManager.Contract.QueryFilters;
using System.IO;

namespace ContractManager.Contract.Services
{
    /// <summary>
    /// Exports the order modifications report of one program as an in-memory file.
    /// </summary>
    public interface IProgramOrderModificationsReportExporter
    {
        /// <summary>
        /// Also hands back the report name (built from the program name) through the out parameter.
        /// </summary>
        MemoryStream Export(OrderModificationQueryFilter filter, out string reportName);
    }
}
