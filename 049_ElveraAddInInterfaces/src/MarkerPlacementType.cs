namespace Elvera.AddIn.Interfaces {
    /// <summary>
    /// Implicit values: Word is 3, Caret 4, InFocus 5, and FOCUSED equals InFocus.
    /// </summary>
    public enum MarkerPlacementType {
        Main, Focus, Both,
        // Where a mark is drawn: under words, at an insertion point (caret), or over the focused part.
        Word, Caret, InFocus, FOCUSED = InFocus
    }
}
