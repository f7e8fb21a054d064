/*
 * Configuration that never enables vertical bars, with a fixed left margin of 0 and bar width of
 * 17, the same values ManakinVBarsConfigurationProvider falls back to.
 */
using Elvera.Desktop.Attachment.Focus;
using Elvera.Desktop.Core;
using Elvera.Desktop.Gnar;
using Elvera.Services.Auth.Data;

namespace Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration
{
    public class NoVBarsConfiguration : IVBarsConfigurationProvider
    {
        public bool AreVBarsEnabled(AuthStatus authStatus, IElementInfo contextElementInfo)
        {
            return false;
        }

        public double LeftVBarMargin(string exe, string domain)
        {
            return 0;
        }

        public double VBarWidth(string exe, string domain)
        {
            return 17;
        }
    }
}
