/*
 * Passes ExperimentBase the name "vbars_selection_win_v1" with variants "test" and "control", and
 * adds no members.
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.VBars;

public class VBarsSelectionV1Experiment : ExperimentBase
{
    public VBarsSelectionV1Experiment()
        : base("vbars_selection_win_v1", "test", "control")
    {
    }
}
