using System;
using DynamicData;

namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// Adjusts highlighted ranges to the text field before they are drawn; the returned disposable
    /// ends the patching.
    /// </summary>
    public interface IAthenaRangesPatcher
    {
        (IObservableCache<ContextualRangeWithRedrawPriority, string> Ranges, IDisposable Cleanup) PatchRanges(
            IObservable<IChangeSet<ContextualRangeWithRedrawPriority, string>> ranges);
    }
}
