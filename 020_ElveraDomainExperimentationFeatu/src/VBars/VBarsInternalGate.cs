/*
 * Passes the key "llama_win_vbars_internal_enabled" to GateBase and adds no other members or
 * logic.
 */
using Elvera.Domain.Experimentation.Base.Gates;

namespace Elvera.Domain.Experimentation.Features.VBars
{
    public class VBarsInternalGate : GateBase
    {
        public VBarsInternalGate()
            : base("llama_win_vbars_internal_enabled")
        {
        }
    }
}
