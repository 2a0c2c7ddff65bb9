/*
 * Postal address parts held as plain strings, with the country nested as an id-and-name model.
 */
namespace ContractManager.Contract.Models
{
    public class AddressModel
    {
        public string State { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Street { get; set; }
        public CountryModel Country { get; set; }
    }
}
