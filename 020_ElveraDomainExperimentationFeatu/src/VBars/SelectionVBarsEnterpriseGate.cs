/*
 * Adds no behavior of its own and only hands the fixed key "vbars_selection_enterprise" to
 * GateBase.
 */
using Elvera.Domain.Experimentation.Base.Gates;

namespace Elvera.Domain.Experimentation.Features.VBars
{
    public class SelectionVBarsEnterpriseGate : GateBase
    {
        public SelectionVBarsEnterpriseGate()
            : base("vbars_selection_enterprise")
        {
        }
    }
}
