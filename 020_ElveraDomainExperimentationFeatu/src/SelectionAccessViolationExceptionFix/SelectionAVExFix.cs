/*
 * Gives ISelectionAVExFix callers a FeatureBase built from its experiment object; the class adds
 * no members of its own.
 */
using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.SelectionAccessViolationExceptionFix
{
    public class SelectionAVExFix : FeatureBase, ISelectionAVExFix
    {
        /// <summary>
        /// The experiment is passed unchanged to the FeatureBase constructor.
        /// </summary>
        public SelectionAVExFix(SelectionAccessViolationExceptionFixExperiment exp) : base(exp)
        {
        }
    }
}
