/*
 * Covers program history entries through filtered paging, create, and update by id. No delete or
 * single-id lookup is declared here.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services.Program
{
    public interface IProgramHistoryService
    {
        Page<ProgramHistoryModel> Get(ProgramHistoryQueryFilter filter);

        ProgramHistoryModel Create(ProgramHistoryModel model);

        ProgramHistoryModel Update(int id, ProgramHistoryModel model);
    }
}
