/*
 * Contract consumers use: an enabled flag and a chunk-size configuration for each of the Ia2 and
 * Uia experiments.
 */
using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.HighlightsChunkedRendering;

public interface IHighlightsChunkedRenderingFeature : IFeature
{
    bool IsIa2ChunkedRenderingEnabled { get; }
    bool IsUiaChunkedRenderingEnabled { get; }

    IChunkedRenderingConfiguration Ia2ChunkedRenderingConfiguration { get; }
    IChunkedRenderingConfiguration UiaChunkedRenderingConfiguration { get; }

}
