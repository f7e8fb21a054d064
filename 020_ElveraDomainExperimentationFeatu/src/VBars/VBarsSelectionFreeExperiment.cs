/*
 * Passes ExperimentBase the name "llama_win_vbars_selection_free_users" with variants "test" and
 * "control", and defines no other members.
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.VBars;

public class VBarsSelectionFreeExperiment : ExperimentBase
{
    public VBarsSelectionFreeExperiment()
        : base("llama_win_vbars_selection_free_users", "test", "control")
    {
    }
}
