/*
 * Two-value enum for an on or off launch-at-startup choice.
 */
namespace Elvera.Desktop.Gnar
{
    public enum LaunchAtStartupChoice
    {
        On,
        Off,
    }
}
