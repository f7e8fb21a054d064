namespace Elvera.Desktop.Main.Utils
{
    /// <summary>
    /// How long the attached field's text is, as the empty cards word it.
    /// </summary>
    public interface ITextLengthProvider
    {
        bool HasMultipleWords { get; }
    }
}
