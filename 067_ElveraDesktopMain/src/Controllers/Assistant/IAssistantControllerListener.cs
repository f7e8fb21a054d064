namespace Elvera.Desktop.Main.Controllers.Assistant
{
    /// <summary>
    /// The overlay state that shows the assistant, told when the assistant asks to be hidden.
    /// </summary>
    public interface IAssistantControllerListener
    {
        void OnHideRequested();
    }
}
