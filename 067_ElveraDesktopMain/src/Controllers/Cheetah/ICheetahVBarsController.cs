/*
 * Contracts for starting and stopping the sidelines for a focused element, and for reading whether
 * they were allowed at the last start.
 */
using Elvera.Desktop.Attachment.Focus;
using Elvera.Domain.Application.View.Cheetah;
using Elvera.Services.Auth.Data;

namespace Elvera.Desktop.Main.Controllers.Cheetah
{
    public interface ICheetahVBarsController
    {
        void Stop();
        void Start(ISidelinesController vBarsController, IElementInfo contextElementInfo, AuthStatus authManagerAuthStatus);
    }

    public interface IVBarsAvailabilityProvider
    {
        bool AreVBarsAllowedInCurrentContext { get; }
    }
}
