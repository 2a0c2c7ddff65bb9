/*
 * Reads and updates a show cause core notice model keyed by program id rather than by a notice id.
 */
using ContractManager.Contract.Models.Program;

namespace ContractManager.Contract.Services.Program
{
    public interface IShowCauseCoreNoticeService
    {
        ShowCauseCoreNoticeModel Get(int programId);

        ShowCauseCoreNoticeModel Update(int programId, ShowCauseCoreNoticeModel model);
    }
}
