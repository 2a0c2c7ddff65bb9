using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    /// <summary>
    /// Programs, with paged listing, single lookup, the dashboard summary and section-targeted
    /// updates.
    /// </summary>
    public interface IProgramService
    {
        Page<ProgramModel> Get(ProgramQueryFilter filter);

        ProgramModel Get(int id);

        /// <summary>
        /// Provides summarized notification information in the format required for the dashboard page.
        /// </summary>
        DashboardModel Dashboard();

        ProgramModel Create(ProgramModel model);

        /// <summary>
        /// Updates Program model.
        /// </summary>
        /// <remarks>
        /// The section allows targeting of only a specific section in the model for updates.
        /// </remarks>
        ProgramModel Update(int id, ProgramModel model, string section);

        GenericIdModel<int> Delete(int id);
    }
}
