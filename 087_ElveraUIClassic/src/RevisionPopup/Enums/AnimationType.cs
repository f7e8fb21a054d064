namespace Elvera.UI.Classic.RevisionPopup.Enums
{
    /// <summary>
    /// How TransitionControl swaps one card for the next.
    /// </summary>
    public enum AnimationType
    {
        NoAnimation,
        CardSlide,
        CheckmarkShow,
        None = NoAnimation
    }
}
