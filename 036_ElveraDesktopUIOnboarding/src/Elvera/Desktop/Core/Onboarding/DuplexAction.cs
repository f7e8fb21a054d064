namespace Elvera.Desktop.Core.Onboarding
{
    /// <summary>
    /// A request from the onboarding page that the app answers.
    /// </summary>
    public enum DuplexAction
    {
        AuthorizedHttp
    }
}
