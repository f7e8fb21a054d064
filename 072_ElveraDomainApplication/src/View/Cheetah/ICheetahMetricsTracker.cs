namespace Elvera.Domain.Application.View.Cheetah
{
    /// <summary>
    /// The AI writing's outcome metrics.
    /// </summary>
    public interface ICheetahMetricsTracker
    {
        /// <summary>
        /// How a copy of generated text went: "success" or "fail".
        /// </summary>
        void CopyResult(string result);
    }
}
