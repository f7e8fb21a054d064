/*
 * Defines an experiment with no logic of its own that gives ExperimentBase a fixed key string and
 * the strings "test" and "control".
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.SlackScrollingWorkaround
{
    public class SlackScrollingWorkaroundExperiment : ExperimentBase
    {
        public SlackScrollingWorkaroundExperiment()
            : base("llama_win_slack_scrolling_workaround", "test", "control")
        {
        }
    }
}
