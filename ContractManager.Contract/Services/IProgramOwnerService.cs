/*
 * Adds or removes a program owner. Creation takes a summary model, and both calls return only an
 * id.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;

namespace ContractManager.Contract.Services
{
    public interface IProgramOwnerService
    {
        GenericIdModel<int> Create(ProgramOwnerSummaryModel model);

        GenericIdModel<int> Delete(int id);
    }
}
