namespace Elvera.Desktop.Main.Controllers.InlineAlert
{
    /// <summary>
    /// The inline card of the alert or hint under the pointer, from its opening to its closing.
    /// </summary>
    public interface IInlineAlertController
    {
        void OnStart();

        void OnStop();
    }
}
