/*
 * Holds two lists of full program records: last created and last updated.
 */
using System.Collections.Generic;

namespace ContractManager.Contract.Models
{
    public class DashboardModel
    {
        public IList<ProgramModel> LastCreated { get; set; }
        public IList<ProgramModel> LastUpdated { get; set; }

    }
}
