/*
 * Defines an experiment with a control group and two test groups. The three names go to the base
 * class with the control group first, and each is exposed as its own property.
 */
using Elvera.ExperimentationSDK;

namespace Elvera.Desktop.Services.ExperimentFramework
{
    internal class ThreeGroupExperiment : Experiment
    {
        public ThreeGroupExperiment(
            string name,
            string controlGroup,
            string firstTestGroup,
            string secondTestGroup) 
            : base(name, controlGroup, firstTestGroup, secondTestGroup)
        {
            ControlGroup = controlGroup;
            FirstTestGroup = firstTestGroup;
            SecondTestGroup = secondTestGroup;
        }

        public string ControlGroup { get; }

        public string FirstTestGroup { get; }

        public string SecondTestGroup { get; }
    }
}
