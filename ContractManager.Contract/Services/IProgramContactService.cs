/*
 * Creates and deletes program contacts; Create takes a ProgramContactSummaryModel, and both return
 * GenericIdModel<int>.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;

namespace ContractManager.Contract.Services
{
    public interface IProgramContactService
    {
        GenericIdModel<int> Create(ProgramContactSummaryModel model);

        GenericIdModel<int> Delete(int id);
    }
}
