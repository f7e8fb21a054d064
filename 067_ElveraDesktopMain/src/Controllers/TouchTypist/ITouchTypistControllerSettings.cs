namespace Elvera.Desktop.Main.Controllers.TouchTypist
{
    public interface ITouchTypistControllerSettings
    {
        /// <summary>
        /// The apply hotkey opens the accessible two-stage review instead of applying at once.
        /// </summary>
        bool IsAccessibilityExperienceEnabled { get; }
    }
}
