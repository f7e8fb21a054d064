namespace Elvera.Desktop.Main.Controllers.ActiveButton
{
    /// <summary>
    /// The G button of the attached field.
    /// </summary>
    public interface IActiveGButtonController
    {
        ActiveGButtonContext Context { get; }
    }
}
