using Elvera.Desktop.Core.Onboarding;

namespace Elvera.Desktop.Services.CallbackPages
{
    /// <summary>
    /// Opens the web pages that follow the app's own flows.
    /// </summary>
    public interface ICallbackPagesService
    {
        /// <summary>
        /// Opens the page that follows a finished onboarding of the given flow.
        /// </summary>
        void OpenOnOnboardingIsFinished(NextFlowType nextFlowType);
    }
}
