/*
 * Feature-flag configuration: bars are enabled when either vertical-bar treatment is on, the user
 * is logged in, and the focused element's executable passes IsWinWord. The flags are read on every
 * call rather than cached. Margin and width are fixed at 0 and 17 for every executable and domain.
 */
using Elvera.Desktop.Attachment;
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Attachment.MsOffice;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Desktop.Core;
using Elvera.Desktop.Gnar;
using Elvera.Services.Auth.Data;
using Elvera.Desktop.Features;

namespace Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration
{
    public class OldVBarsConfigurationProvider : IVBarsConfigurationProvider
    {
        private readonly IFeatureAvailabilityProvider _featureAvailabilityProvider;

        public OldVBarsConfigurationProvider(IFeatureAvailabilityProvider fap)
        {
            _featureAvailabilityProvider = fap;
        }

        public bool AreVBarsEnabled(AuthStatus authStatus, IElementInfo contextElementInfo)
        {
            return AreVBarsEnabled()
                && IsAuthStatusAllowed(authStatus)
                && IsElementAllowed(contextElementInfo);
        }

        public double LeftVBarMargin(string exe, string domain)
        {
            return 0;
        }

        public double VBarWidth(string exe, string domain)
        {
            return 17;
        }

        private bool AreVBarsEnabled()
        {
            // Reads the internal treatment through IsG2VBarsInternalEnabled rather than
            // G2VBarsInternalTreatment.IsEnabled.
            return _featureAvailabilityProvider.G2VBarsTreatment.IsEnabled ||
                   _featureAvailabilityProvider.IsG2VBarsInternalEnabled;
        }

        private bool IsAuthStatusAllowed(AuthStatus authStatus)
        {
            return authStatus == AuthStatus.LoggedIn;
        }

        private bool IsElementAllowed(IElementInfo contextElementInfo)
        {
            // Checks the plain ExecutableName, not the DewebviewfiedExecutableName that
            // ManakinVBarsConfigurationProvider uses.
            return OfficeApplicationLookupExtension.IsWinWord(contextElementInfo.ExecutableName);
        }
    }
}
