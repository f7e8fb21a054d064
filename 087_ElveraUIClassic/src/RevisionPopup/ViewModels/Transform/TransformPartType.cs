namespace Elvera.UI.Classic.RevisionPopup.ViewModels.Transform
{
    /// <summary>
    /// Role of a part in AlertTransformsPanel: the original text goes first, a joiner stays on the
    /// row of the transform before it, and None is a transform of its own.
    /// </summary>
    public enum TransformPartType
    {
        None,
        OriginalText,
        Joiner
    }
}
