/*
 * Computes a token-level diff between the old and new text of a replaced range, as Copy, Delete
 * and Insert operations for the review card. Both texts are tokenized, a common-subsequence table
 * is filled backwards, and a forward walk over it emits one operation per token. Copy and Delete
 * positions are paragraph offsets, shifted by the length of the unchanged text before the range.
 * That text becomes a leading Copy, and the text after the range becomes a trailing Copy.
 * Operations of the same type that touch end to end are then merged.
 */
using Elvera.Domain.QuillDelta;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elvera.Desktop.Main.Controllers.TouchTypist.Accessibility
{
    public class TwoStageReviewDiffGenerator : ITwoStageReviewDiffGenerator
    {
        /// <summary>
        /// Each match is a whitespace run, one hyphen, or a run of other characters; together these
        /// cover every character, so a string's tokens concatenate back to it.
        /// </summary>
        private static readonly Regex _tokenizerRegex = new Regex(@"(\s+|-|[^\s-]+)", RegexOptions.Compiled);

        public IList<TextOperation> GenerateDiff(string newText, string oldText, Option<string> maybeUnchangedTextBefore, Option<string> maybeUnchangedTextAfter)
        {
            // The algorithm is based on an implementation of LCS problem using DP.
            // Read this to understand the algorithm https://stackoverflow.com/a/48220186

            List<TextOperation> operations = new List<TextOperation>();
            maybeUnchangedTextBefore.IfSome(unchangedTextBefore =>
            {
                operations.Add(new TextOperation { Type = TextOperation.OperationType.Copy, Position = 0, Text = unchangedTextBefore });
            });
            // Added to old-token positions so they refer to the whole paragraph rather than to the
            // replaced range.
            int changeStartPosition = maybeUnchangedTextBefore
                .Select(s => s.Length)
                .IfNone(0);

            (List<string> oldTokens, List<int> oldTokenPositions) = TokenizeWithPositions(oldText);
            List<string> newTokens = TokenizeWithPositions(newText).tokens;
            int oldTokensCount = oldTokens.Count;
            int newTokensCount = newTokens.Count;
            // dp[i, j] is the common subsequence length of oldTokens from i and newTokens from j;
            // the extra last row and column stay zero as the base case, which is why both loops
            // run backwards.
            int[,] dp = new int[oldTokensCount + 1, newTokensCount + 1];
            for (int oldTokenIndex = oldTokensCount - 1; oldTokenIndex >= 0; oldTokenIndex--)
            {
                for (int newTokenIndex = newTokensCount - 1; newTokenIndex >= 0; newTokenIndex--)
                {
                    if (oldTokens[oldTokenIndex] == newTokens[newTokenIndex])
                        dp[oldTokenIndex, newTokenIndex] = dp[oldTokenIndex + 1, newTokenIndex + 1] + 1;
                    else
                        dp[oldTokenIndex, newTokenIndex] = Math.Max(dp[oldTokenIndex + 1, newTokenIndex], dp[oldTokenIndex, newTokenIndex + 1]);
                }
            }

            int iIndex = 0;
            int mIndex = 0;
            while (iIndex < oldTokensCount && mIndex < newTokensCount)
            {
                if (oldTokens[iIndex] == newTokens[mIndex])
                {
                    operations.Add(new TextOperation { Type = TextOperation.OperationType.Copy, Position = oldTokenPositions[iIndex] + changeStartPosition, Text = oldTokens[iIndex] });
                    iIndex++;
                    mIndex++;
                    continue;
                }

                // Delete is chosen whenever skipping the old token keeps at least as long a
                // subsequence, so on ties deletions precede insertions. Example: old "big cat",
                // new "big dog" copies big and the space, then dp[3,2] and dp[2,3] are both 0, so
                // cat is deleted at 4.
                if (dp[iIndex + 1, mIndex] >= dp[iIndex, mIndex + 1])
                {
                    operations.Add(new TextOperation { Type = TextOperation.OperationType.Delete, Position = oldTokenPositions[iIndex] + changeStartPosition, Text = oldTokens[iIndex] });
                    iIndex++;
                    continue;
                }

                int insertPosition = GetInsertPosition();
                operations.Add(new TextOperation { Type = TextOperation.OperationType.Insert, Position = insertPosition, Text = newTokens[mIndex] });
                mIndex++;
            }

            // add all the deletions
            while (iIndex < oldTokensCount)
            {
                operations.Add(new TextOperation { Type = TextOperation.OperationType.Delete, Position = oldTokenPositions[iIndex] + changeStartPosition, Text = oldTokens[iIndex] });
                iIndex++;
            }

            // add all the additions
            while (mIndex < newTokensCount)
            {
                // All old tokens are consumed here; in the example above dog goes at 4 plus 3, so
                // 7, plus changeStartPosition.
                int insertPosition = GetInsertPosition();
                operations.Add(new TextOperation { Type = TextOperation.OperationType.Insert, Position = insertPosition, Text = newTokens[mIndex] });

                mIndex++;
            }

            maybeUnchangedTextAfter.IfSome(unchangedTextAfter =>
            {
                // Starts right after the replaced range, so it merges with a Copy ending there.
                operations.Add(new TextOperation { Type = TextOperation.OperationType.Copy, Position = changeStartPosition + oldText.Length, Text = unchangedTextAfter });
            });

            return CompressSimilarOperations(operations);

            int GetInsertPosition()
            {
                // With old tokens, an insert goes at the next unprocessed old token, or past the
                // last one once all are consumed.
                if (oldTokenPositions.Any())
                {
                    return (iIndex < oldTokensCount
                        ? oldTokenPositions[iIndex]
                        : oldTokenPositions.Last() + oldTokens.Last().Length) + changeStartPosition;
                }

                // With no old tokens, the position is the length produced so far. With before "Hi
                // " and new "you all", you goes at 3 and the space at 6.
                return operations
                    .Where(o => o.Type == TextOperation.OperationType.Insert || o.Type == TextOperation.OperationType.Copy)
                    .Sum(o => o.Text.Length);
            }
        }

        private (List<string> tokens, List<int> positions) TokenizeWithPositions(string text)
        {
            var matches = _tokenizerRegex.Matches(text);
            var tokens = matches.Cast<Match>().Select(m => m.Value).ToList();
            var positions = matches.Cast<Match>().Select(m => m.Index).ToList();
            return (tokens, positions);
        }

        private IList<TextOperation> CompressSimilarOperations(List<TextOperation> operations)
        {
            // Folds from the first operation; a next one merges only if its type matches and it
            // starts where the last ends, so big at 0 and the space at 3 become one Copy "big " at
            // 0.
            return operations.Skip(1).Aggregate(new List<TextOperation> { operations[0] }, (compressed, next) =>
            {
                TextOperation last = compressed.Last();
                if (next.Type == last.Type && next.Position == last.Position + last.Text.Length)
                {
                    compressed[compressed.Count - 1] = new TextOperation { Type = last.Type, Position = last.Position, Text = last.Text + next.Text };
                }
                else
                {
                    compressed.Add(next);
                }

                return compressed;
            });
        }
    }
}
