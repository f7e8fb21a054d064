using System.Windows;
using System.Windows.Controls;
using Elvera.AddIn.Interfaces.DoNotOwn;
using Elvera.AddIn.UI.Resources;
using Elvera.AddIn.UI.Validators;
using Elvera.Auth;

namespace Elvera.AddIn.UI.ViewModel
{
    public enum SocialSigninType
    {
        Google,
        Facebook,
    }

    internal enum SignInStatus
    {
        OK,
        EmptyLogin,
        InvalidEmail,
        EmptyPassword,
        SocialSigninError
    }
}
