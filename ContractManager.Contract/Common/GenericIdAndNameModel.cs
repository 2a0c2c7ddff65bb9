/*
 * Extends the generic id holder with a display name and a tree position string.
 */
namespace ContractManager.Contract.Common
{
    public class GenericIdAndNameModel<TId> : GenericIdModel<TId>
    {
        public string Name { get; set; }
        public string TreePosition { get; set; }
    }
}
