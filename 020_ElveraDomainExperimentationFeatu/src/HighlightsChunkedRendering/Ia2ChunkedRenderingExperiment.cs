/*
 * Passes a name and the labels "test" and "control" to ExperimentBase, typed with
 * ChunkedRenderingConfiguration.
 */
using Elvera.Domain.Experimentation.Base.Experiments;

namespace Elvera.Domain.Experimentation.Features.HighlightsChunkedRendering;

public class Ia2ChunkedRenderingExperiment()
    : ExperimentBase<ChunkedRenderingConfiguration>("llama_win_ia2_chunked_rendering", "test", "control");
