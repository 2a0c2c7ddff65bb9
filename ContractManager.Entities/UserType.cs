/*
 * User category lookup that carries a HasWritePermission flag and is linked to its users. Get
 * fetches one by id.
 */
using ContractManager.Entities.Common;
using System.Collections.Generic;
using System.Linq;

namespace ContractManager.Entities
{
    using System.Collections.Generic;

    public class UserType
    {
        public static UserType Get(int id)
        {
            // This type has no active flag, so the lookup filters on id alone. Gives null when the
            // id is absent.
            return Context.Instance.Container.UserTypes.SingleOrDefault(c => c.Id == id);
        }
        public UserType()
        {
            this.Users = new HashSet<User>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public bool HasWritePermission { get; set; }
    
        public virtual ICollection<User> Users { get; set; }
    }
}
