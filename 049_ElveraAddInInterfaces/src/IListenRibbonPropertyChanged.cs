/*
 * Receives ribbon notifications: either one property's new value or an invalidation of the whole
 * ribbon.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface IListenRibbonPropertyChanged
    {
        void OnRibbonPropertyChanged(string propertyName, object newValue);
        void OnRibbonInvalidated();
    }
}
