/*
 * Covers contract mods through filtered paging, lookup by id, create, and update with the id
 * passed before the model. Delete returns only the id in a generic model.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.Models.Program;
using ContractManager.Contract.QueryFilters;

namespace ContractManager.Contract.Services.Program
{
	public interface IContractModService
	{
		Page<ContractModModel> Get(ContractModQueryFilter filter);

		ContractModModel Get(int id);

		ContractModModel Update(int id, ContractModModel model);

		ContractModModel Create(ContractModModel model);

		GenericIdModel<int> Delete(int id);
	}
}
