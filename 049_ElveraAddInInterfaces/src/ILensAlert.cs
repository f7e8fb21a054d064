/*
 * Names the lens an alert belongs to and whether that alert is free.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface ILensAlert
    {
        string LensName { get; }
        bool IsFree { get; }
    }
}
