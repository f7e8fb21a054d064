/*
 * Defines a contract whose only member is one read-only boolean flag.
 */
namespace Elvera.Services.Auth
{
    public interface IAuthLoggingSettingsProvider
    {
        /// <summary>
        /// Getter only, so callers can read the flag but never set it.
        /// </summary>
        bool IsImprovedAuthLoggingEnabled { get; }
    }
}
