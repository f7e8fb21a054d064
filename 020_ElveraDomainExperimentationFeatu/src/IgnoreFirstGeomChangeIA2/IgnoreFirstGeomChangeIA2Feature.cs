/*
 * A feature tied to the IgnoreFirstGeomChangeIA2 experiment alone, relying entirely on the base
 * class to decide enablement from it.
 */
using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.IgnoreFirstGeomChangeIA2
{
    public class IgnoreFirstGeomChangeIA2Feature : FeatureBase, IIgnoreFirstGeomChangeIA2Feature
    {
        public IgnoreFirstGeomChangeIA2Feature(IgnoreFirstGeomChangeIA2Experiment exp) : base(exp)
        {
            
        }
    }
}
