namespace Elvera.Domain.TextChecking.Cheetah.Models
{
    /// <summary>
    /// The whole text generated for request Id, as a Quill delta.
    /// </summary>
    public record GenerateTextResult(int Id, Elvera.Domain.Models.Transforms.QuillDelta Result);
}
