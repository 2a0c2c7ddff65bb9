/*
 * Exports an aggregate program report, chosen by the given filter, to a memory stream.
 */
using System.IO;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Exporters
{
    public   interface IProgramAggregateReportExporter
    {
        MemoryStream Export(ProgramAggregateReportQueryFilter filter);

    }
}
