/*
 * Turns the difference between two strings into position-based insert and delete operations. It
 * runs diff_main, cleans the result with diff_cleanupEfficiency, then walks the segments while
 * tracking a running position.
 */
using System.Collections.Generic;
using Elvera.Services.CoreApi.Models;
using DiffMatchPatch;

namespace Elvera.Services.CoreApi.Utils
{
    public class TextDiffUtils
    {
        public static List<CapiTextOperation> CalculateCapiTextDiff(string oldText, string newText)
        {
            var operations = new List<CapiTextOperation>();
            var diffMatchPatch = new diff_match_patch();
            // A null old text is diffed as empty.
            List<Diff> diff = diffMatchPatch.diff_main(oldText ?? string.Empty, newText);
            diffMatchPatch.diff_cleanupEfficiency(diff);

            // Counts characters of the text as already edited: equal and inserted segments advance
            // it, deleted ones do not, so each position applies after the earlier operations.
            var position = 0;

            foreach (Diff d in diff)
            {
                switch (d.operation)
                {
                    case Operation.EQUAL:
                        position += d.text.Length;
                        break;
                    // E.g. segments equal "a", delete "b", insert "x" give Delete at 1, then
                    // Insert at 1.
                    case Operation.DELETE:
                        operations.Add(new CapiTextOperation
                        {
                            Type = CapiTextOperation.OperationType.Delete,
                            Position = position,
                            Text = d.text
                        });
                        break;
                    case Operation.INSERT:
                        operations.Add(new CapiTextOperation
                        {
                            Type = CapiTextOperation.OperationType.Insert,
                            Position = position,
                            Text = d.text
                        });

                        position += d.text.Length;
                        break;
                }
            }

            return operations;
        }
    }
}
