namespace Elvera.Services.Auth.Data
{
    /// <summary>
    /// Why a sign-in flow runs; LogIn is another name of SignIn.
    /// </summary>
    public enum AuthIntent
    {
        Init,
        SignIn,
        SignUp,
        LogOut,
        TokenRefresh,
        LogIn = SignIn
    }
}
