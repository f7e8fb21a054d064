/*
 * Supplies ExperimentBase with a fixed experiment name and the bucket names "test" and "control",
 * adding no logic of its own.
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.EditField
{
    public class ImprovedDiffExperiment : ExperimentBase
    {
        public ImprovedDiffExperiment()
            : base(
                  experimentName: "llama_win_improved_diff",
                  testBucket: "test",
                  controlBucket: "control") {  }
    }
}
