using System;
using Elvera.Desktop.Core.Onboarding;
using Elvera.Utils;

namespace Elvera.Desktop.Services.CallbackPages
{
    /// <summary>
    /// Opens the pages that follow the app's flows in the browser: under the web site's address, the
    /// page of the flow, named after it (e.g. onboarding-finished?flow=native).
    /// </summary>
    public class CallbackPagesService : ICallbackPagesService
    {
        private readonly WebHelper _webHelper;
        private readonly Uri _pagesUrl;

        public CallbackPagesService(WebHelper webHelper, Uri pagesUrl)
        {
            _webHelper = webHelper;
            _pagesUrl = pagesUrl;
        }

        public void OpenOnOnboardingIsFinished(NextFlowType nextFlowType)
        {
            _webHelper.OpenUriInBrowser(new Uri(_pagesUrl, "onboarding-finished?flow=" + nextFlowType.ToString().ToLowerInvariant()));
        }
    }
}
