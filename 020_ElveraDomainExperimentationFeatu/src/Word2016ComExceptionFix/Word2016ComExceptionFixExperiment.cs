/*
 * Defines an experiment with no logic of its own that gives ExperimentBase a fixed key string and
 * the strings "test" and "control".
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.Word2016ComExceptionFix
{
    public class Word2016ComExceptionFixExperiment : ExperimentBase
    {
        public Word2016ComExceptionFixExperiment()
            : base("llama_win_word2016_com_exception_fix", "test", "control")
        {
        }
    }
}
