namespace Elvera.Services.CoreApi.Utils
{
    /// <summary>
    /// Represents a range of text in a document.
    /// </summary>
    public class TextRange : ITextRange
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRange"/> class.
        /// </summary>
        /// <param name="start">Start of the range of text.</param>
        /// <param name="end">End of the range of text.</param>
        public TextRange(int start, int end)
        {
            // Start and End are not checked here, so a range with Start greater than End can be
            // built.
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Gets or sets the start of the range of text.
        /// </summary>
        /// <value>The start of the range of text.</value>
        public int Start { get; set; }

        /// <summary>
        /// Gets or sets the end of the range of text.
        /// </summary>
        /// <value>The end of the range of text.</value>
        public int End { get; set; }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <returns>
        /// true if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, false.
        /// </returns>
        /// <param name="obj">Another object to compare to. </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // This is type-based equality, so an ITextRange struct with the same bounds never
            // equals a TextRange.
            TextRange r = obj as TextRange;
            if (r == null)
                return false;
            return Start == r.Start && End == r.End;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // The hash mixes Start and End with unchecked multiply-add so that overflow wraps
            // instead of throwing.
            unchecked
            {
                var hashCode = -1676728671;
                // Start and End are both mutable; mutating an instance after it is used as a
                // dictionary key or set item loses it.
                hashCode = hashCode * -1521134295 + Start.GetHashCode();
                hashCode = hashCode * -1521134295 + End.GetHashCode();
                return hashCode;
            }
        }
    }
}
