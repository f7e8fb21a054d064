namespace Elvera.Desktop.Gnar
{
    /// <summary>
    /// Outcome of an in-page button start-up on a site, reported for usage tracking.
    /// </summary>
    public enum GButtonInitType
    {
        /// <summary>
        /// Elvera is initialized successfully
        /// </summary>
        Success,

        /// <summary>
        /// Site was marked as foreign (if it SHOULD be initialized as CG)
        /// </summary>
        Foreign,

        /// <summary>
        /// Site foreign marker (if it SHOULDN'T be initialized as CG)
        /// </summary>
        Fail
    }
}
