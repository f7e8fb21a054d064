namespace Elvera.AddIn.Interfaces.MultiRangeAlerts
{
    /// <summary>
    /// Positions come in two frames, local to the range and global; no position here has a setter,
    /// so callers change global bounds through UpdateGlobalBounds.
    /// </summary>
    public interface IAlertRange
    {
        /// <summary>
        /// Local-based start position.
        /// Always returns 0 since instance of the class should be always local
        /// </summary>
        int Start { get; }

        /// <summary>
        /// Local-based end position.
        /// Always returns length since instance of the class should be always local
        /// </summary>
        int End { get; }

        /// <summary>
        /// Global-based start position.
        /// </summary>
        int GlobalStart { get; }

        /// <summary>
        /// Global-based end position.
        /// </summary>
        int GlobalEnd { get; }

        /// <summary>
        /// Multi-range alert text which is represented by the ranges.
        /// For highlight the range always corresponds to the range text.
        /// And for alert range it may contain only a part of the context.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Inner text of the range what can contain only a part of the alert context.
        /// </summary>
        string OriginalText { get; }
        
        /// <summary>
        /// Some middleware value that allow us to perform many steps of replacements of one alert highlights.
        /// </summary>
        string ReplacedText { get; set; }

        /// <summary>
        /// Nullable, so a range may hold no character here; callers must handle null.
        /// </summary>
        char? RightCharAfterChange { get; set; }

        /// <summary>
        /// Length of the text that the range represents.
        /// </summary>
        int Length { get; }
        
        /// <summary>
        /// Untyped; callers cast it to the type they stored and must handle null.
        /// </summary>
        object Tag { get; set; }
        
        /// <summary>
        /// Start position of the tagged part of the alert
        /// </summary>
        int TagStart { get; }
        
        /// <summary>
        /// End position of the tagged part of the alert
        /// </summary>
        int TagEnd { get; }
        
        void MoveToStart(int newStartPosition);

        /// <summary>
        /// Updates alert-related global positions.
        /// </summary>
        /// <param name="newStart">New global-based start position.</param>
        /// <param name="newEnd">New global-based end position.</param>
        void UpdateGlobalBounds(int newStart, int newEnd);

        /// <summary>
        /// Updates <see cref="Text"/> property.
        /// </summary>
        /// <param name="text">New Text</param>
        void UpdateText(string text);

        void FixExpendedToLeftRange();
    }
}
