/*
 * Exports one order by id to a memory stream and also outputs a report name.
 */
using System.IO;

namespace ContractManager.Contract.Exporters
{
    public interface IOrderPdfExporter
    {
        MemoryStream Export(int id , out string reportName );
    }
}
