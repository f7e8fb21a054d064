namespace Elvera.Domain.QuillDelta
{
    /// <summary>
    /// One step of a text diff: Copy keeps Text, Delete removes it, Insert adds it. Position is
    /// where the step applies in the original text.
    /// </summary>
    public class TextOperation
    {
        public enum OperationType
        {
            Copy,
            Delete,
            Insert
        }

        public OperationType Type { get; set; }

        public int Position { get; set; }

        public string Text { get; set; }

        public override string ToString() => $"{Type} {Position} \"{Text}\"";
    }
}
