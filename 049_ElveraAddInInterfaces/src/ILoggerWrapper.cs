/*
 * Declares two enums with implicit zero-based values.
 */
namespace Elvera.AddIn.Interfaces
{
    /// <summary>
    /// None is 0, so it is the default value.
    /// </summary>
    public enum ForbiddenTextSearchType { None, Regex, HTMLDivider, All }
    /// <summary>
    /// With no zero-named fallback, the default value is EnableElvera.
    /// </summary>
    public enum TrackingPingSource { EnableElvera, ProofitWindow }
}
