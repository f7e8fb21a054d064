namespace Elvera.Services.CoreApi.Messages
{
    /// <summary>
    /// Opens a checking session for one document; the reply carries the session id as "sid".
    /// </summary>
    public class StartMessage : CapiMessage
    {
        public readonly string Action = "start";

        public string Docid;
    }
}
