/*
 * Decides whether the vertical bars (sidelines) may show for the focused element and login state,
 * and shows or hides them on the dispatcher. Start stores the sidelines controller and asks the
 * configuration provider whether bars are enabled. It caches that answer for
 * IVBarsAvailabilityProvider readers and queues ShowSidelines only when bars are allowed. Stop
 * queues HideSidelines on whichever controller Start stored last.
 */
using Elvera.Desktop.Attachment.Focus;
using Elvera.Domain.Application.View.Cheetah;
using Elvera.Services.Auth.Data;
using Elvera.Utils.Dispatching;
using System.Windows;
using VBarsConfiguration = Elvera.Desktop.Main.Controllers.Cheetah.VBarsConfiguration;

namespace Elvera.Desktop.Main.Controllers.Cheetah
{
    public class CheetahVBarsController : ICheetahVBarsController, IVBarsAvailabilityProvider
    {
        private readonly IDispatcher _dispatcher;
        private readonly VBarsConfiguration.IVBarsConfigurationProvider _configuration;
        private ISidelinesController? _vBarsController;

        public CheetahVBarsController(
            IDispatcher dispatcher,
            VBarsConfiguration.IVBarsConfigurationProvider configuration)
        {
            _dispatcher = dispatcher;
            _configuration = configuration;
        }

        /// <summary>
        /// Holds the result of the most recent Start; Stop does not change it.
        /// </summary>
        public bool AreVBarsAllowedInCurrentContext { get; private set; }

        public void Stop()
        {
            // The lambda reads the field when it runs, not when it is queued, so a later Start can
            // change which controller gets hidden. Before any Start the field is null and nothing
            // happens.
            _dispatcher.InvokeAsync(() => _vBarsController?.HideSidelines());
        }

        public void Start(ISidelinesController vBarsController, IElementInfo contextElementInfo, AuthStatus authManagerAuthStatus)
        {
            _vBarsController = vBarsController;
            AreVBarsAllowedInCurrentContext = VBarsAllowed(contextElementInfo, authManagerAuthStatus);

            // When bars are not allowed nothing is queued, and sidelines shown by an earlier Start
            // stay until Stop hides them.
            if (!AreVBarsAllowedInCurrentContext)
                return;

            _dispatcher.InvokeAsync(() => _vBarsController?.ShowSidelines());
        }

        private bool VBarsAllowed(IElementInfo contextElementInfo, AuthStatus authManagerAuthStatus)
        {
            return _configuration.AreVBarsEnabled(authManagerAuthStatus, contextElementInfo);
        }
    }
}
