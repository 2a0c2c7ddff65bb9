using ContractManager.Contract.Exporters;

namespace ContractManager.Services.Exporters
{
    /// <summary>
    /// Holds no report yet: it only lets ReportsController be constructed.
    /// </summary>
    public class IdiqReportExporter : IIdiqReportExporter
    {
    }
}
