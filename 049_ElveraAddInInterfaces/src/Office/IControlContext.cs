/*
 * Exposes an untyped Origin object, which the window factory takes for ribbon window lookups.
 */
namespace Elvera.AddIn.Interfaces.Office
{
    public interface IControlContext
    {
        object Origin { get; }
    }
}
