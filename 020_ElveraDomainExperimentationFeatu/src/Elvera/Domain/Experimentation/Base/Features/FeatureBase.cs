using System.Linq;
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Base.Features
{
    /// <summary>
    /// A feature backed by one or more experiments.
    /// </summary>
    public abstract class FeatureBase : IFeature
    {
        private readonly ExperimentBase[] experiments;

        protected FeatureBase(params ExperimentBase[] experiments)
        {
            this.experiments = experiments;
        }

        /// <summary>
        /// Enabled when the user is in the test group of each experiment, evaluated in order; the
        /// first that is not stops the evaluation.
        /// </summary>
        public virtual bool EvaluateIsEnabled(bool peekOnly = false)
        {
            foreach (var experiment in experiments)
            {
                experiment.EvaluateAssignment(peekOnly);
                if (experiment.CurrentState != ExperimentState.InTestGroup)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Evaluates the feature's experiment of that type alone.
        /// </summary>
        protected bool IsInTestGroup<TExperiment>() where TExperiment : ExperimentBase
        {
            var experiment = experiments.OfType<TExperiment>().Single();
            experiment.EvaluateAssignment();
            return experiment.CurrentState == ExperimentState.InTestGroup;
        }
    }
}
