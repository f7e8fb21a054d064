namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// A span of the text with what it belongs to.
    /// </summary>
    public readonly record struct ContextualRange(int Start, int End, RangeSource Source)
    {
        /// <summary>
        /// The source's id: one range per source.
        /// </summary>
        public string GetId() => Source.Id;
    }
}
