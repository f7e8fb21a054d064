/*
 * Builds a range from a context span narrowed inward by two offsets, with the local bounds
 * starting equal to the global ones.
 */
using Elvera.Api.Data;

namespace Elvera.AddIn.Model.MultiRangeAlerts
{
    public class Context : AlertRange
    {
        public Context(
            TransformJsonRange context,
            int replacementContextStartOffSet,
            int replacementContextEndOffSet)
        {
            // A null context counts as 0..0. Context 10..50 with offsets 2 and 3 gives 12..47.
            var contextStart = context?.start ?? 0;
            GlobalStart = contextStart + replacementContextStartOffSet;

            var contextEnd = context?.end ?? 0;
            GlobalEnd = contextEnd - replacementContextEndOffSet;

            Start = GlobalStart;
            End = GlobalEnd;
        }
    }
}
