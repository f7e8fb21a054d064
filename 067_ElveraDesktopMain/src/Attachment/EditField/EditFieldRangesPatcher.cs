using System;
using DynamicData;
using Elvera.Domain.TextChecking.Editor;

namespace Elvera.Desktop.Attachment.EditField
{
    /// <summary>
    /// A field read over UI Automation is drawn over by the ranges as they are: nothing is patched.
    /// </summary>
    public sealed class EditFieldRangesPatcher : IAthenaRangesPatcher
    {
        public (IObservableCache<ContextualRangeWithRedrawPriority, string> Ranges, IDisposable Cleanup) PatchRanges(
            IObservable<IChangeSet<ContextualRangeWithRedrawPriority, string>> ranges)
        {
            var cache = ranges.AsObservableCache();
            return (cache, cache);
        }
    }
}
