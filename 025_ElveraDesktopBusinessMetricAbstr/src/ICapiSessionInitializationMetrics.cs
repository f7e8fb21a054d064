/*
 * Interface of four void methods for marking session-start and revision messages as sent or
 * received.
 */
namespace Elvera.Desktop.BusinessMetric.Abstractions
{
    public interface ICapiSessionInitializationMetrics
    {
        void SetCapiSessionStartSent();

        void SetCapiSessionStartReceived();

        void SetCapiSessionStartRevisionSent(int length);

        void SetCapiSessionStartRevisionReceived();
    }
}
