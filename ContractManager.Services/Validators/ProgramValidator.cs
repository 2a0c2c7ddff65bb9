/*
 * Checks a program before it is saved: the name must be non-empty and not used by another program,
 * and every affiliated-program entry must point at a program with a non-zero Id.
 */
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Entities;
using ContractManager.Utilities.Common;
using System.Linq;

namespace ContractManager.Services.Validators
{
    public class ProgramValidator : IValidator<ProgramModel>
    {
        public IRuleResult Evaluate(ProgramModel param, string operation)
        {
            ValidationResult result = new ValidationResult();
            if(string.IsNullOrEmpty(param.Name))
            {
                result.AddFailure("Program name is required");;
            }
            // The name lookup runs even when the name is empty, and no IsActive check is made on
            // the match, so any returned program with a different Id is a conflict.
            var existing = Program.Get(param.Name);
            if(existing != null && param.Id != existing.Id)
            {
                result.AddFailure("Program name is already in use");
            }
            // A null list is allowed; otherwise a single failure is added however many entries
            // lack a program.
            if(param.AffiliatedPrograms != null)
            {
                if (param.AffiliatedPrograms.Any(p => p.AffiliatedProgram == null || p.AffiliatedProgram.Id == 0))
                {
                    result.AddFailure("Affiliated program is required");
                }
            }
            return result;
        }
    }
}
