using System.Collections.Generic;
using System.Linq;
using DiffMatchPatch;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Domain.QuillDelta
{
    /// <summary>
    /// Character diffs between two texts, over diff-match-patch.
    /// </summary>
    public static class Diff
    {
        /// <summary>
        /// The operations that turn original into modified, character by character.
        /// </summary>
        public static List<TextOperation> Compare(string original, string modified) =>
            CalculateTextDiff(original, modified, isCleanUp: false);

        /// <summary>
        /// How many characters must be inserted, deleted or replaced to turn one text into the
        /// other, e.g. 2 for "their" and "there".
        /// </summary>
        public static int CalculateLevenshteinDistance(string original, string modified)
        {
            var dmp = new diff_match_patch();
            return dmp.diff_levenshtein(dmp.diff_main(original ?? string.Empty, modified ?? string.Empty));
        }

        /// <summary>
        /// As Compare; with isCleanUp the operations are merged into whole words and phrases where
        /// that reads better.
        /// </summary>
        public static List<TextOperation> CalculateTextDiff(string original, string modified, bool isCleanUp)
        {
            var dmp = new diff_match_patch();
            var diffs = dmp.diff_main(original ?? string.Empty, modified ?? string.Empty);
            if (isCleanUp)
            {
                dmp.diff_cleanupSemantic(diffs);
            }

            var operations = new List<TextOperation>(diffs.Count);
            var position = 0;
            foreach (var diff in diffs)
            {
                switch (diff.operation)
                {
                    case Operation.EQUAL:
                        operations.Add(new TextOperation { Type = TextOperation.OperationType.Copy, Position = position, Text = diff.text });
                        position += diff.text.Length;
                        break;
                    case Operation.DELETE:
                        operations.Add(new TextOperation { Type = TextOperation.OperationType.Delete, Position = position, Text = diff.text });
                        position += diff.text.Length;
                        break;
                    case Operation.INSERT:
                        operations.Add(new TextOperation { Type = TextOperation.OperationType.Insert, Position = position, Text = diff.text });
                        break;
                }
            }

            return operations;
        }

        /// <summary>
        /// The span of the original text that the operations change: from the first changed
        /// character to the last; empty at 0 when nothing changes.
        /// </summary>
        public static Range RangeOfChanges(IEnumerable<TextOperation> operations) =>
            ChangedSpan(operations, TextOperation.OperationType.Insert);

        /// <summary>
        /// The span of the modified text that stands in place of RangeOfChanges.
        /// </summary>
        public static Range RangeFromOriginal(IEnumerable<TextOperation> operations) =>
            ChangedSpan(operations, TextOperation.OperationType.Delete);

        // Walks one side of the diff: the side where the skipped kind of operation takes no room.
        private static Range ChangedSpan(IEnumerable<TextOperation> operations, TextOperation.OperationType absentOnThisSide)
        {
            int? start = null;
            var end = 0;
            var position = 0;
            foreach (var operation in operations)
            {
                var length = operation.Type == absentOnThisSide ? 0 : operation.Text.Length;
                if (operation.Type != TextOperation.OperationType.Copy)
                {
                    start ??= position;
                    end = position + length;
                }

                position += length;
            }

            return start.HasValue ? new Range(start.Value, end) : new Range(0, 0);
        }
    }
}
