namespace ContractManager.Contract.Exporters
{
    /// <summary>
    /// The IDIQ report exporter. ReportsController takes one, but no action calls it yet.
    /// </summary>
    public interface IIdiqReportExporter
    {
    }
}
