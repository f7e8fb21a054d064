namespace Elvera.Services.CoreApi.Interfaces
{
    /// <summary>
    /// Counts what happens on the checking connection.
    /// </summary>
    public interface ICapiMetricTracker
    {
        void WebSocketError();

        void CapiErrorMessage();

        void UnknownAction(string action);

        void ConnectionTimeout();

        /// <summary>
        /// A connection opened; instanceCount is how many connections are open now.
        /// </summary>
        void Connected(int instanceCount);

        void Disconnected(int code);

        void SubmitOtTimeout();
    }
}
