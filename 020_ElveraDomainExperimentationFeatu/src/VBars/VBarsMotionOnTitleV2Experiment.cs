/*
 * Declares an experiment whose only behaviour is passing three fixed strings to ExperimentBase's
 * constructor.
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.VBars
{
    public class VBarsMotionOnTitleV2Experiment : ExperimentBase
    {
        /// <summary>
        /// Takes no arguments, so every instance gets the same three strings.
        /// </summary>
        public VBarsMotionOnTitleV2Experiment()
            : base("vbar_locked_ui_motion_v2", "test", "control")
        {
        }
    }
}
