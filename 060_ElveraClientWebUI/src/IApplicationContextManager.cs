namespace Elvera.Client.WebUI
{
    /// <summary>
    /// Keeps the extractors of the known application contexts; content monitors report to it.
    /// </summary>
    public interface IApplicationContextManager
    {
        /// <summary>
        /// The context's content changed: its body is to be read again.
        /// </summary>
        void OnContentChanged(string contextId);

        /// <summary>
        /// Drops the context's extractor, so the context is worked out again when next focused.
        /// </summary>
        void UnregisterContextExtractor(string contextId);
    }
}
