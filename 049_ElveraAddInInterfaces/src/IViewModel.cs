namespace Elvera.AddIn.Interfaces {
    /// <summary>
    /// Marks the add-in's view models: the root, ribbon, side-effect and card view models and the
    /// window view models derive from it.
    /// </summary>
    public interface IViewModel {
    }
}
