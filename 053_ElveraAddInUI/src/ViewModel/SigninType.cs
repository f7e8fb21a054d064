/*
 * Names the four sign-in kinds: Email, Google, Facebook and Autologin.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    public enum SigninType
    {
        Email,

        Google,

        Facebook,

        Autologin
    }
}
