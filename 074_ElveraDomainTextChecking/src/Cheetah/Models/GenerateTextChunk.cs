namespace Elvera.Domain.TextChecking.Cheetah.Models
{
    /// <summary>
    /// A streamed piece of the text generated for request Id.
    /// </summary>
    public record GenerateTextChunk(int Id, string Chunk);
}
