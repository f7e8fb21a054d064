/*
 * Defines the experiment that SelectionAVExFix is built from, passing ExperimentBase a fixed key
 * string followed by "test" and "control".
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.SelectionAccessViolationExceptionFix
{
    public class SelectionAccessViolationExceptionFixExperiment : ExperimentBase
    {
        public SelectionAccessViolationExceptionFixExperiment()
            : base("llama_win_selection_access_violation_exception_fix", "test", "control")
        {
        }
    }
}
