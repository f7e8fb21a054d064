/*
 * Carries the five texts and two commands that a two-button popup binds to; subclasses supply the
 * texts through the constructor and then assign both commands.
 */
namespace Elvera.Desktop.ServiceUI
{
    public abstract class BasePopupViewModel
    {
        protected BasePopupViewModel(string windowHeader, string message, string description, string okButtonText, string cancelButtonText)
        {
            WindowHeader = windowHeader;
            Message = message;
            Description = description;
            OkButtonText = okButtonText;
            CancelButtonText = cancelButtonText;
        }

        public string WindowHeader { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
        public string OkButtonText { get; set; }
        public string CancelButtonText { get; set; }

        /// <summary>
        /// Null until a subclass assigns it, since the base constructor sets no command.
        /// </summary>
        public System.Windows.Input.ICommand OkCommand { get; set; }
        public System.Windows.Input.ICommand CancelCommand { get; set; }
    }
}
