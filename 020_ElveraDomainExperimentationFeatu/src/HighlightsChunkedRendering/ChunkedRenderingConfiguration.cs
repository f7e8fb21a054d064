/*
 * Holds the chunk sizes read from the JSON key "chunkSizes"; if the key is absent, the initializer
 * leaves a single size of 10.
 */
using System;
using Elvera.Domain.Experimentation.Base.Configurations;
using Newtonsoft.Json;

namespace Elvera.Domain.Experimentation.Features.HighlightsChunkedRendering;

[Serializable]
public class ChunkedRenderingConfiguration : IChunkedRenderingConfiguration, IExperimentConfiguration<ChunkedRenderingConfiguration>
{
    [JsonProperty("chunkSizes")]
    public int[] ChunkSizes { get; init; } = { 10, };

    /// <summary>
    /// Returns a new instance, so the default is the one-element array {10}.
    /// </summary>
    public ChunkedRenderingConfiguration GetDefaultConfiguration()
    {
        return new ChunkedRenderingConfiguration();
    }
}
