namespace Elvera.Services.OAuth2.Data
{
    /// <summary>
    /// What the user did in the browser, as the sign-in callback reports it.
    /// </summary>
    public enum AuthAction
    {
        SignIn,
        SignUp
    }
}
