/*
 * Pages terms and conditions through a query filter and updates one by id. Creation and deletion
 * work in bulk only: a list of models goes in and a list of models comes back, or a list of ids
 * goes in and a list of ints comes back.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;
using System.Collections.Generic;

namespace ContractManager.Contract.Services.Program
{
    public interface ITermAndConditionService
    {
        Page<TermAndConditionModel> Get(TermAndConditionQueryFilter filter);

        TermAndConditionModel Update(int id, TermAndConditionModel model);

        List<TermAndConditionModel> BulkCreate(IList<TermAndConditionModel> items);

        List<int> BulkDelete(List<int> ids);
    }
}
