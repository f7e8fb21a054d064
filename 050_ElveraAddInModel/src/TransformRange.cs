/*
 * Holds a mutable start and end position and a text-changed flag.
 */
namespace Elvera.AddIn.Model
{
    class TransformRange
    {
        public TransformRange(int start, int end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Copies all three values, including IsTextChanged, which the other constructor leaves
        /// false.
        /// </summary>
        public TransformRange(TransformRange alertRange)
        {
            Start = alertRange.Start;
            End = alertRange.End;
            IsTextChanged = alertRange.IsTextChanged;
        }

        public int Start { get; set; }

        public int End { get; set; }

        public bool IsTextChanged { get; set; }
    }
}
