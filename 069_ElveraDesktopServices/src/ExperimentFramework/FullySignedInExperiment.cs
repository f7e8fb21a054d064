/*
 * Models an experiment with one control group and five test groups. All six names go to the SDK
 * base class, and each is also kept as a property. IsInTestGroup checks a name against the five
 * test groups only. The control group name, an unknown name or a name in different case returns
 * false.
 */
using System.Collections.Immutable;
using Elvera.ExperimentationSDK;

namespace Elvera.Desktop.Services.ExperimentFramework
{
    internal class FullySignedInExperiment : Experiment
    {
        public FullySignedInExperiment(
            string name,
            string controlGroup,
            string warningIconTestGroup,
            string delightIconTestGroup,
            string headerQuestionTestGroup,
            string headerDelightTestGroup,
            string curiosityBlurTestGroup) 
            : base(name, controlGroup, warningIconTestGroup, delightIconTestGroup, headerQuestionTestGroup, headerDelightTestGroup, curiosityBlurTestGroup)
        {
            ControlGroup = controlGroup;
            WarningIconTestGroup = warningIconTestGroup;
            DelightIconTestGroup = delightIconTestGroup;
            HeaderQuestionTestGroup = headerQuestionTestGroup;
            HeaderDelightTestGroup = headerDelightTestGroup;
            CuriosityBlurTestGroup = curiosityBlurTestGroup;
            // The control group is not in this list, so IsInTestGroup(controlGroup) is false
            // unless the same string was also passed as one of the test groups.
            TestGroups = ImmutableList.Create(WarningIconTestGroup, DelightIconTestGroup, HeaderQuestionTestGroup, HeaderDelightTestGroup, CuriosityBlurTestGroup);
        }

        public string ControlGroup { get; }

        public string WarningIconTestGroup { get; }

        public string DelightIconTestGroup { get; }

        public string HeaderQuestionTestGroup { get; }
        
        public string HeaderDelightTestGroup { get; }

        public string CuriosityBlurTestGroup { get; }

        private ImmutableList<string> TestGroups { get; }
        
        public bool IsInTestGroup(string groupName)
        {
            return TestGroups.Contains(groupName);
        }
    }
}
