/*
 * Names five kinds of side effect, from multiple displays to background saving.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    internal enum SideEffectType
    {
        MultipleDisplays,
        DisabledChecks,
        TrackChanges,
        Undo,
        BackgroundSave
    }
}
