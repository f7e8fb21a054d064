namespace Elvera.Services.CoreApi.Interfaces
{
    /// <summary>
    /// One frame from the server: Data is its text, RawData its bytes.
    /// </summary>
    public class MessageEvent
    {
        public MessageEvent(string data, byte[] rawData)
        {
            Data = data;
            RawData = rawData;
        }

        public string Data { get; }

        public byte[] RawData { get; }
    }
}
