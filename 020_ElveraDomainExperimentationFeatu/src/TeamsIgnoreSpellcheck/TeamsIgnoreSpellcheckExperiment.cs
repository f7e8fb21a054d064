/*
 * Names one experiment by giving its base class a fixed key plus "test" and "control" labels.
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.TeamsIgnoreSpellcheck
{
    public class TeamsIgnoreSpellcheckExperiment : ExperimentBase
    {
        public TeamsIgnoreSpellcheckExperiment() : base("llama_win_teams_ignore_spellcheck", "test", "control")
        {
        }
    }
}
