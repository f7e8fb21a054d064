/*
 * Mirrors the Ia2 experiment but passes its own name to ExperimentBase, with the same
 * configuration type.
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.HighlightsChunkedRendering;

public class UiaChunkedRenderingExperiment()
    : ExperimentBase<ChunkedRenderingConfiguration>("llama_win_uia_chunked_rendering_1", "test", "control");
