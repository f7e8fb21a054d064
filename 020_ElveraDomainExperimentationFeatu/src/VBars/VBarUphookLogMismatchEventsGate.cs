/*
 * Declares a gate class that only passes a fixed key string to GateBase.
 */
using Elvera.Domain.Experimentation.Base.Gates;

namespace Elvera.Domain.Experimentation.Features.VBars
{
    public class VBarUphookLogMismatchEventsGate : GateBase
    {
        /// <summary>
        /// The key is hardcoded, so every instance is built with the same one.
        /// </summary>
        public VBarUphookLogMismatchEventsGate()
            : base("llama_win_vbar_uphook_mismatch_events")
        {
        }
    }
}
