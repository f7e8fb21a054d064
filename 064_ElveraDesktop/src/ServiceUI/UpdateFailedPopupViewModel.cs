/*
 * Describes a fixed-text popup for a failed update. The constructor passes the header, message,
 * description and button labels to the base. It then wires OK to open a support page through the
 * injected WebHelper, and Cancel to an empty action.
 */
using Elvera.Utils;

namespace Elvera.Desktop.ServiceUI
{
    public class UpdateFailedPopupViewModel : BasePopupViewModel
    {
        private readonly WebHelper _webHelper;
        
        private const string _instructionsUrl = "https://support.example/hc/en-us/articles/4403747415821";

        public UpdateFailedPopupViewModel(WebHelper webHelper)
            : base("Elvera",
                "Update Failed",
                "Please follow our instructions to reinstall Elvera.",
                "Open instructions",
                "Cancel")
        {
            _webHelper = webHelper;
            OkCommand = new Elvera.UI.Common.Utils.Commands.ActionCommand(OpenInstructionsCommandExecute);
            CancelCommand = new Elvera.UI.Common.Utils.Commands.ActionCommand(ClosePopupCommandExecute);
        }

        #region Popup Commands
        
        private void OpenInstructionsCommandExecute()
        {
            _webHelper.OpenUrlInBrowser(_instructionsUrl);
        }

        /// <summary>
        /// Empty body: Cancel runs no action of its own in this class.
        /// </summary>
        private void ClosePopupCommandExecute()
        {
        }
        #endregion
    }
}
