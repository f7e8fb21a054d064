using Elvera.Services.CoreApi.Models;

namespace Elvera.Services.CoreApi.Messages
{
    /// <summary>
    /// Opens a checking session for one document; the reply carries the session id as "sid".
    /// SduiFeatures tells the service which server-built card components this client can show.
    /// </summary>
    public class StartMessage : CapiMessage
    {
        public readonly string Action = "start";

        public string Docid;

        public SDUIFeatures SduiFeatures;
    }
}
