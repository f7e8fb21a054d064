/*
 * Enables a feature only when both experiments place the caller in their test group, checking the
 * IgnoreFirstGeomChangeIA2 experiment first.
 */
using Elvera.Domain.Experimentation.Base.Experiments;
using Elvera.Domain.Experimentation.Base.Features;
using Elvera.Domain.Experimentation.Features.IgnoreFirstGeomChangeIA2;

namespace Elvera.Domain.Experimentation.Features.TeamsIgnoreSpellcheck
{
    public class TeamsIgnoreSpellcheckFeature : FeatureBase, ITeamsIgnoreSpellcheckFeature
    {
        private readonly TeamsIgnoreSpellcheckExperiment _teamsIgnoreSpellcheck;
        private readonly IgnoreFirstGeomChangeIA2Experiment _ignoreFirstGeomChangeIA2;

        /// <summary>
        /// Both experiments go to the base class, and references are also kept so the override can
        /// evaluate them in order.
        /// </summary>
        public TeamsIgnoreSpellcheckFeature(TeamsIgnoreSpellcheckExperiment teamsIgnoreSpellcheck, IgnoreFirstGeomChangeIA2Experiment ignoreFirstGeomChangeIA2)
            : base(ignoreFirstGeomChangeIA2, teamsIgnoreSpellcheck)
        {
            _teamsIgnoreSpellcheck = teamsIgnoreSpellcheck;
            _ignoreFirstGeomChangeIA2 = ignoreFirstGeomChangeIA2;
        }

        public override bool EvaluateIsEnabled(bool peekOnly = false)
        {
            // Assignment is evaluated before CurrentState is read, with peekOnly passed through
            // unchanged.
            _ignoreFirstGeomChangeIA2.EvaluateAssignment(peekOnly);
            if (_ignoreFirstGeomChangeIA2.CurrentState != ExperimentState.InTestGroup)
            {
                return false;
            }

            // Reached only after the first check passes, so this experiment's assignment is
            // otherwise never evaluated.
            _teamsIgnoreSpellcheck.EvaluateAssignment(peekOnly);
            return _teamsIgnoreSpellcheck.CurrentState == ExperimentState.InTestGroup;
        }
    }
}
