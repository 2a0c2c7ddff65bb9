/*
 * Contact record with name parts, phone, email and address; Company points to another ContactModel
 * of the same shape, so contacts can nest to any depth, and Type is free text.
 */
using System;

namespace ContractManager.Contract.Models
{
    public class ContactModel
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string MiddleName { get; set; }
        public AddressModel Address { get; set; }
        public ContactModel Company { get; set; }
        public string Type { get; set; }
    }
}
