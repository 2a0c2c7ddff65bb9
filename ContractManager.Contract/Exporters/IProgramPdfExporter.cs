/*
 * Exports one program by id to a memory stream and outputs its report name.
 */
using System.IO;

namespace ContractManager.Contract.Exporters
{
    public interface IProgramPdfExporter
    {
        MemoryStream Export(int id, out string reportName);
    }
}
