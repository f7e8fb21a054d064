namespace Elvera.Utils
{
    /// <summary>
    /// The place in the app from which the user started a sign-in or sign-up.
    /// </summary>
    public enum UiArea
    {
        Hub,
        MiniHub,
        OnboardingAllSetPage,
        OverlayState
    }
}
