/*
 * Overlay content must supply a text description for accessibility tools.
 */
namespace Elvera.Desktop.LogsCollection.UI.ViewModels
{
    public interface IOverlayContentViewModel
    {
        string AccessibleDescription { get; }
    }
}
