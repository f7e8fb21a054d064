/*
 * Wraps an SDK experiment that has a single group and exposes that group's name as Group.
 */
using Elvera.ExperimentationSDK;

namespace Elvera.Desktop.Services.ExperimentFramework
{
    internal class OneGroupExperiment : Experiment
    {
        public OneGroupExperiment(string name, string group) : base(name, group)
        {
            Group = group;
        }
        
        public string Group { get; }
    }
}
