/*
 * Base data holder carrying a single identifier whose type TId the caller chooses.
 */
namespace ContractManager.Contract.Common
{
    public class GenericIdModel<TId>
    {
        public TId Id { get; set; }
    }
}
