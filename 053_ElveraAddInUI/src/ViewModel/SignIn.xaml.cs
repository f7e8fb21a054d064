/*
 * Declares the social providers offered for sign-in and the status codes a sign-in attempt can
 * yield, covering success, input validation failures and social sign-in errors.
 */
using System.Windows;
using System.Windows.Controls;
using Elvera.AddIn.UI.Resources;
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
