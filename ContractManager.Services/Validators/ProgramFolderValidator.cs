/*
 * Checks a program folder against the requested operation. The name is always required. For an
 * update, the folder itself must exist and its owning program must be active. For a create, the
 * new folder's parent must be valid: either an existing folder or an active program.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using ContractManager.Utilities.Common;

namespace ContractManager.Services.Validators
{
    public class ProgramFolderValidator : IValidator<ProgramFolderModel>
    {
        public IRuleResult Evaluate(ProgramFolderModel param, string operation)
        {
            ValidationResult result = new ValidationResult();
            if (string.IsNullOrEmpty(param.Name))
            {
                result.AddFailure("Name is required");
            }

            // The operation text is compared in upper case, so "update" and "Update" both match;
            // any other operation value gets only the name check, and a null operation throws
            // here.
            if(operation.ToUpper() == "UPDATE")
            {
                var folder = ProgramFolder.Get(param.Id);
                if (folder == null)
                {
                    result.AddFailure("Folder not found");
                }
                else if(!ProgramFolder.GetProgram(folder).IsActive)
                {
                    result.AddFailure("Program not found");
                }
            }
            if (operation.ToUpper() == "CREATE")
            {
                // A ParentId of 0 marks a top-level folder, which hangs directly off a program:
                // for example, ParentId 5 requires folder 5 to exist under an active program,
                // while ParentId 0 with Program Id 3 requires program 3 to be active.
                if(param.ParentId != 0)
                {
                    var folder = ProgramFolder.Get(param.ParentId);
                    if (folder == null || !ProgramFolder.GetProgram(folder).IsActive)
                    {
                        result.AddFailure("Parent folder not found");
                    }
                }
                else
                {
                    if (param.Program == null)
                    {
                        result.AddFailure("Parent is required");
                    }
                    else
                    {
                        var program = Program.Get(param.Program.Id);
                        if (program == null || !program.IsActive)
                        {
                            result.AddFailure("Program Not found");
                        }
                    }
                }
            }
            return result;
        }
    }
}
