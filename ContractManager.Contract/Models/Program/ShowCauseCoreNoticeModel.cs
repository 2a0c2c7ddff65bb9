/*
 * Show cause core notice state for one program id: a nullable flag and date, so each can be true,
 * false or unset, plus free-text actions.
 */
using System;

namespace ContractManager.Contract.Models.Program
{
    public class ShowCauseCoreNoticeModel
    {
        public int ProgramId { get; set; }
        public Nullable<bool> ShowCauseCoreNotice { get; set; }
        public Nullable<System.DateTime> ShowCauseCoreNoticeDate { get; set; }        
        public string Actions  { get; set; }
    }
}
