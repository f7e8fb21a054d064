/*
 * Passes ExperimentBase the name "multilingual" with the single variants "test" and "control", and
 * adds nothing else.
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.VBars;

public class VBarsMultilingualInternalExperiment : ExperimentBase
{
    public VBarsMultilingualInternalExperiment()
        : base("multilingual", "test", "control")
    {
    }
}
