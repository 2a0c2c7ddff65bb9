/*
 * Exports a report for one order id into a memory stream.
 */
using System.IO;

namespace ContractManager.Contract.Exporters
{
    public interface IOrderReportExporter
    {
        MemoryStream Export(int orderId);
    }
}
