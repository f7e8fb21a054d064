/*
 * Backs the web-based onboarding view: it exposes the URI provider and the web-to-.NET
 * communicator for the view to use, and OpenBrowserCommand opens a link in the external browser.
 */
using Elvera.Desktop.UI.Onboarding.WebOnboarding.Interfaces;
using Elvera.UI.Common.Utils.Commands;
using System.Windows.Input;
using Elvera.Utils;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class WebOnboardingViewModel : ViewModelBase
    {
        private readonly WebHelper _webHelper;

        public WebOnboardingViewModel(
            WebHelper webHelper,
            IOnboardingUriProvider uriProvider,
            IWebToNetCommunicator communicator)
        {
            _webHelper = webHelper;
            UriProvider = uriProvider;
            Communicator = communicator;
        }
        
        private ICommand _openBrowserCommand;

        public ICommand OpenBrowserCommand =>
            GetCommand(ref _openBrowserCommand, OpenBrowserCommandExecute);

        public IOnboardingUriProvider UriProvider { get; }

        public IWebToNetCommunicator Communicator { get; }
        
        private void OpenBrowserCommandExecute(object uriString)
        {
            // Only a string parameter opens anything; null, a Uri or any other type is ignored
            // without error.
            if (uriString is string uri)
            {
                _webHelper.OpenUrlInBrowser(uri);
            }
        }
    }
}
