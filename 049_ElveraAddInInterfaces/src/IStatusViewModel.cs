/*
 * Nullable, so a view can tell no state apart from any SpellcheckingModelState value.
 */
namespace Elvera.AddIn.Interfaces {
    public interface IStatusViewModel {
        SpellcheckingModelState? ModelState { get; }
    }
}
