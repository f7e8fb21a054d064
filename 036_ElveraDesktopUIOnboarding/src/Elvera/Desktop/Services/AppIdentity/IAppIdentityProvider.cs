using LanguageExt;

namespace Elvera.Desktop.Services.AppIdentity
{
    /// <summary>
    /// Who this install of the app is, as the backend knows it.
    /// </summary>
    public interface IAppIdentityProvider
    {
        string ContainerId { get; }

        /// <summary>
        /// The container of the install that referred this one, if any.
        /// </summary>
        Option<string> ReferralContainerId { get; }
    }
}
