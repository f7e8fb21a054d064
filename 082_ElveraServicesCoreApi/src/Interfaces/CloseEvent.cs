namespace Elvera.Services.CoreApi.Interfaces
{
    /// <summary>
    /// The websocket closed, with the close code and reason the other side gave.
    /// </summary>
    public class CloseEvent
    {
        public CloseEvent(ushort code, string reason)
        {
            Code = code;
            Reason = reason;
        }

        public ushort Code { get; }

        public string Reason { get; }
    }
}
