/*
 * Exports a detailed report for one program id into a memory stream.
 */
using System.IO;

namespace ContractManager.Contract.Exporters
{
    public interface IProgramDetailedReportExporter
    {
        MemoryStream Export(int programId);
    }
}
