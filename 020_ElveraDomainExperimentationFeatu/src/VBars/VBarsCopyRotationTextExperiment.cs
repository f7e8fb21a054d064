/*
 * Defines an experiment with no typed configuration, passing its key and the "test" and "control"
 * names to ExperimentBase.
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.VBars;

public class VBarsCopyRotationTextExperiment : ExperimentBase
{
    public VBarsCopyRotationTextExperiment() 
        : base("vbar_copy_rotation_text", "test", "control"){}
}
