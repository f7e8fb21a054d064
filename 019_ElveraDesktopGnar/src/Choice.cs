/*
 * Holds two enum values, Dismiss and Cta, which take the default numbers 0 and 1.
 */
namespace Elvera.Desktop.Gnar
{
    public enum Choice
    {
        Dismiss,
        Cta
    }
}
