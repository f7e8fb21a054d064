using System.Linq;
using Elvera.Domain.Abtesting.Model;

namespace Elvera.Domain.Experimentation.Base.Experiments
{
    /// <summary>
    /// An experiment by its remote name, with the groups that count as its test and its control
    /// groups. The user's group comes from TreatmentSource.
    /// </summary>
    public abstract class ExperimentBase
    {
        private readonly string[] testBuckets;
        private readonly string[] controlBuckets;

        protected ExperimentBase(string experimentName, string testBucket, string controlBucket)
            : this(experimentName, new[] { testBucket }, new[] { controlBucket })
        {
        }

        protected ExperimentBase(string experimentName, string[] testBuckets, string[] controlBuckets)
        {
            ExperimentName = experimentName;
            this.testBuckets = testBuckets;
            this.controlBuckets = controlBuckets;
        }

        public string ExperimentName { get; }

        public ITreatmentSource TreatmentSource { get; set; }

        public ExperimentState CurrentState { get; private set; }

        /// <summary>
        /// Asks for the user's group and sets CurrentState from it; a group that is neither a test
        /// nor a control group counts as not being in the experiment.
        /// </summary>
        public void EvaluateAssignment(bool peekOnly = false)
        {
            var group = TreatmentSource.GetGroup(ExperimentName, peekOnly);
            CurrentState = testBuckets.Contains(group) ? ExperimentState.InTestGroup
                : controlBuckets.Contains(group) ? ExperimentState.InControlGroup
                : ExperimentState.NotInExperiment;
        }
    }
}
