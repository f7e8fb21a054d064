/*
 * Backs a card footer that shows a resource text with the brand's product name filled in, and
 * offers a login command that runs the supplied login task.
 */
using System;
using System.Windows.Input;
using Elvera.Branding;
using Elvera.Common.Parallel.Tasks;
using Elvera.UI.Common.Utils.Commands;
using Elvera.UI.Classic.Properties;

namespace Elvera.UI.Classic.Controls.ViewModels
{
    public class AssistantCardFooterViewModel : ViewModelBase
    {
        private readonly Func<ITask> _onLogin;
        private readonly IBrand _brand;
        private ICommand _loginCommand;

        public AssistantCardFooterViewModel(
            Func<ITask> onLogin,
            IBrand brand)
        {
            _onLogin = onLogin;
            _brand = brand;
        }

        public string FooterText =>
            string.Format(Resources.Card_Footer_AccessFeatures, _brand.ProductName);

        public ICommand LoginCommand => GetCommand(ref _loginCommand, LoginCommandExecute);

        /// <summary>
        /// Being async void, this handler's exceptions from the awaited task are raised on the
        /// synchronization context, not returned to whoever executed the command.
        /// </summary>
        private async void LoginCommandExecute()
        {
            await _onLogin();
        }
    }
}
