/*
 * Backs an about screen by exposing the add-in version as text and two commands, each of which
 * asks the platform service to open a URL from the resources in the browser.
 */
using System.Threading.Tasks;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Properties;
using Elvera.Logging;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    using Resources = Elvera.AddIn.UI.Properties.Resources;

    /// <summary>
    /// View model for AboutView.
    /// </summary>
    public class AboutViewModel : ReactiveObject, IAboutViewModel
    {
        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<AboutViewModel>();
        
        public AboutViewModel(IAddInVersionProvider addInVersionProvider, IPlatformService platformService)
        {
            // Read once here, so the displayed version never changes afterward.
            AddInVersion = addInVersionProvider.AddInVersion.ToString();

            OpenSupportUrl = ReactiveCommand.CreateFromTask(async () =>
            {
                // The browser call runs synchronously, before the command's task first yields.
                platformService.OpenUrlInBrowser(Resources.UrlSupport);

                // Gives the async lambda an await point, so CreateFromTask receives a task that
                // completes after the yield.
                await Task.Yield();
            });

            OpenTermsOfServiceUrl = ReactiveCommand.CreateFromTask(async () =>
            {
                platformService.OpenUrlInBrowser(Resources.UrlTermsOfService);

                await Task.Yield();
            });
        }

        public string AddInVersion { get; }

        public ReactiveCommand OpenSupportUrl { get; }

        public ReactiveCommand OpenTermsOfServiceUrl { get; }

    }
}
