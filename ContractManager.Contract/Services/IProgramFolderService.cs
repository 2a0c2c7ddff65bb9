/*
 * Covers program folders through create, update with the id passed apart from the model, filtered
 * paging and lookup by id. Delete returns only the id in a generic model.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services
{
    public interface IProgramFolderService
    {
        ProgramFolderModel Create(ProgramFolderModel model);

        ProgramFolderModel Update(int id, ProgramFolderModel model);

        Page<ProgramFolderModel> Get(ProgramFolderQueryFilter filter);

        ProgramFolderModel Get(int id);

        GenericIdModel<int> Delete(int id);
    }
}
