namespace Elvera.Desktop.BusinessMetric.Abstractions
{
    /// <summary>
    /// Identity metrics shared by the clients: code exchanges and token renewals.
    /// </summary>
    public interface ICommonIdentityMetricTracker
    {
        void CodeExchange(bool isSuccessful, int lastHttpStatus, string reason, string endpointVersion);

        void BramemexRenewal(int httpStatus);
    }
}
