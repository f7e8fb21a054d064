/*
 * Source of vertical-bar rules and sizes: whether bars apply to a login state and element, plus a
 * left margin and bar width for each executable and domain.
 */
using Elvera.Desktop.Attachment.Focus;
using Elvera.Services.Auth.Data;

namespace Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration
{
    public interface IVBarsConfigurationProvider
    {
        bool AreVBarsEnabled(AuthStatus authStatus, IElementInfo contextElementInfo);

        double LeftVBarMargin(string exe, string domain);

        double VBarWidth(string exe, string domain);
    }
}
