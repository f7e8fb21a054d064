using TextOperation = Elvera.Services.CoreApi.Models.CapiTextOperation;
using System;


namespace Elvera.Services.CoreApi.Utils
{
    /// <summary>
    /// Represents a range of styled text within TextOperation.
    /// </summary>
    public interface ITextRange
    {
        /// <summary> The start position of text range. </summary>
        int Start
        {
            get; set;
        }

        /// <summary> The end position of text range. </summary>
        int End
        {
            get; set;
        }
    }

    /// <summary>
    /// Exposes methods to update ranges taking into account text operations.
    /// </summary>
    public static class TextRangeUpdateUtils
    {
        /// <summary> Thrown when range is no longer valid after applying operation. </summary>
        public class TextRangeNoLongerValidException : Exception
        {
            public TextRangeNoLongerValidException()
            { }
        }

        /// <summary>
        /// Updates the specified range taking into account the given text operation.
        /// </summary>
        /// <returns>True if range was changed successfully, or false if no need.</returns>
        /// <exception cref="TextRangeNoLongerValidException">Range is no longer valid after applying operation.</exception>
        public static bool UpdateRange<T>(ref T range, TextOperation operation) where T : ITextRange
        {
            // Only Insert and Delete shift a range; any other operation type throws, so callers
            // must filter before calling.
            switch (operation.Type)
            {
                case TextOperation.OperationType.Insert:
                    // An insert exactly at Start shifts the whole range rather than growing it, so
                    // text typed before the first character stays outside the range.
                    if (operation.Position <= range.Start)
                    {
                        // positioned before the range, so shift it fully by the text length
                        range.Start += operation.Text.Length;
                        // Example: range 10..15, insert "abc" at 4 gives 13..18.
                        range.End += operation.Text.Length;
                        return true;
                    }
                    else if (operation.Position < range.End)
                    {
                        // positioned inside the range, so extend the range
                        range.End += operation.Text.Length;
                        return true;
                    }
                    else
                    {
                        // positioned after the range, so don't do anything
                        return false;
                    }
                case TextOperation.OperationType.Delete:
                    {
                        // Delete covers positions Position up to operationEnd, exclusive; for
                        // example, Position 3 with text length 4 ends at 7.
                        var operationEnd = operation.Position + operation.Text.Length;

                        // Range 10..15 with a delete of 4 characters at 2 (ending at 6) becomes
                        // 6..11.
                        if (operationEnd <= range.Start)
                        {
                            // removed text entirely before the range, so shift it fully
                            range.Start -= operation.Text.Length;
                            range.End -= operation.Text.Length;
                            return true;
                        }
                        else if (operation.Position <= range.Start)
                        {
                            // removed text overlapping with the range start, so shift and shrink it
                            if (operationEnd >= range.End)
                            {
                                // removed text overlapping with the range entirely
                                throw new TextRangeNoLongerValidException();
                            }
                            // Range 10..15 with a delete of 4 characters at 8 (ending at 12)
                            // becomes 8..11.
                            range.Start = operation.Position;
                            range.End -= operation.Text.Length;
                            return true;
                        }
                        else if (operationEnd < range.End)
                        {
                            // removed text inside the range, so shrink it
                            range.End -= operation.Text.Length;
                            return true;
                        }
                        else if (operation.Position < range.End)
                        {
                            // removed text in the end of the range, so shrink it
                            range.End = operation.Position;
                            return true;
                        }
                        else
                        {
                            // removed text entirely after the range, so don't do anything
                            return false;
                        }
                    }
                default:
                    throw new InvalidOperationException(operation.Type.ToString());
            }
        }
    }
}
