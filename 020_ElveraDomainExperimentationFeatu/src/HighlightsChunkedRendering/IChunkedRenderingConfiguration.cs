/*
 * Read-only view of the chunk sizes an experiment configuration supplies.
 */
namespace Elvera.Domain.Experimentation.Features.HighlightsChunkedRendering;

public interface IChunkedRenderingConfiguration
{
    int[] ChunkSizes { get; }
}
