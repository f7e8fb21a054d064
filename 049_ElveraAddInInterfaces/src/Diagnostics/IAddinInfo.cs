/*
 * One installed add-in as seen by diagnostics, identified only by name.
 */
namespace Elvera.AddIn.Interfaces.Diagnostics {
    public interface IAddinInfo {
        string Name { get;  }
    }
}
