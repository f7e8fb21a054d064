/*
 * Names one experiment by passing its base class a fixed key and the group labels "test" and
 * "control".
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.IgnoreFirstGeomChangeIA2
{
    public class IgnoreFirstGeomChangeIA2Experiment : ExperimentBase
    {
        public IgnoreFirstGeomChangeIA2Experiment() : base("llama_win_ignore_first_geom_change_ia2", "test", "control")
        {
        }
    }
}
