/*
 * Passes ExperimentBase the name "llama_win_multilingual", a first array of two variants ("test",
 * "test_with_onboarding") and a second array holding only "control".
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.VBars;

public class VBarsMultilingualExperiment : ExperimentBase
{
    public VBarsMultilingualExperiment()
        : base("llama_win_multilingual", new[] { "test", "test_with_onboarding" }, new[] { "control" })
    {
    }
}
