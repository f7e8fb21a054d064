/*
 * Two-valued on/off choice; an unset value defaults to zero, meaning On.
 */
using Elvera.Desktop.BusinessMetric.Abstractions;

namespace Elvera.Desktop.Gnar
{
    public enum EnabledChoice
    {
        On = 0,
        Off = 1
    }
}
