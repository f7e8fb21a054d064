/*
 * Exposes the sidebar's top and bottom edges through an observable property.
 */
using Elvera.Batteries;
using System.Timers;

namespace Elvera.AddIn.Interfaces {
    public interface ISidebarDimensions {
        IObservableProperty<SidebarDimensions> SidebarDimensions { get; }
    }
}
