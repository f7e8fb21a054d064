using System.Windows.Documents;

namespace Elvera.UI.Classic.TextEditor.Interfaces
{
    /// <summary>
    /// Words a part of a diff the way a screen reader should announce it.
    /// </summary>
    public interface IAccessibilityTextGenerator
    {
        string GenerateAccessibilityText(TextPointer startPointer, TextPointer endPointer, Inline inline);
    }
}
