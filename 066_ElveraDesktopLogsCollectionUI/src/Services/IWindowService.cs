namespace Elvera.Desktop.LogsCollection.UI.Services
{
    /// <summary>
    /// The issue reporter's window.
    /// </summary>
    public interface IWindowService
    {
        void Close();
    }
}
