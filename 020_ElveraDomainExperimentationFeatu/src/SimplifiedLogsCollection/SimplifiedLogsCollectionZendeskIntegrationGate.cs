/*
 * Defines a gate that hands a fixed key string to the GateBase constructor.
 */
using Elvera.Domain.Experimentation.Base.Gates;

namespace Elvera.Domain.Experimentation.Features.SimplifiedLogsCollection
{
    public class SimplifiedLogsCollectionZendeskIntegrationGate : GateBase
    {
        /// <summary>
        /// There are no parameters, so every instance passes the same key.
        /// </summary>
        public SimplifiedLogsCollectionZendeskIntegrationGate()
            : base("llama_win_simplified_logs_collection_zendesk_integration")
        {
        }
    }
}
