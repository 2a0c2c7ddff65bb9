/*
 * Builds the physical completed report for a filter and returns it as an in-memory stream.
 */
using ContractManager.Contract.QueryFilters;
using System.IO;

namespace ContractManager.Contract.Services
{
    public interface IPhysicalCompletedReportExporter
    {
        MemoryStream Export(PhysicalCompletedReportQueryFilter filter);
    }
}
