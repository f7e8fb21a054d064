/*
 * Gives callers the current IOfficeWindow without touching native Word objects.
 */
namespace Elvera.AddIn.Interfaces.Office
{
    public interface ICurrentWindowProvider
    {
        IOfficeWindow GetCurrentWindow();
    }
}
