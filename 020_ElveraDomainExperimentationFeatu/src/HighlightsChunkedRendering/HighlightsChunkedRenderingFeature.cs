/*
 * Reports, for each of two experiments, whether IsInTestGroup places it in its test group, and
 * exposes that experiment's chunk-size configuration. Both experiments are handed to FeatureBase
 * and also kept in fields: the flags are looked up by experiment type, while Configuration is read
 * from the instance.
 */
using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.HighlightsChunkedRendering;

  public class HighlightsChunkedRenderingFeature : FeatureBase, IHighlightsChunkedRenderingFeature
  {
    private Ia2ChunkedRenderingExperiment ia2ChunkedRenderingExperiment;
    private UiaChunkedRenderingExperiment uiaChunkedRenderingExperiment;

    public HighlightsChunkedRenderingFeature(Ia2ChunkedRenderingExperiment ia2ChunkedRenderingExperiment, UiaChunkedRenderingExperiment uiaChunkedRenderingExperiment)
      : base(ia2ChunkedRenderingExperiment, uiaChunkedRenderingExperiment)
    {
      this.ia2ChunkedRenderingExperiment = ia2ChunkedRenderingExperiment;
      this.uiaChunkedRenderingExperiment = uiaChunkedRenderingExperiment;
    }

    /// <summary>
    /// Each flag and configuration is fetched again on every access; nothing is cached here.
    /// </summary>
    public bool IsIa2ChunkedRenderingEnabled => IsInTestGroup<Ia2ChunkedRenderingExperiment>();
    public bool IsUiaChunkedRenderingEnabled => IsInTestGroup<UiaChunkedRenderingExperiment>();
    public IChunkedRenderingConfiguration Ia2ChunkedRenderingConfiguration => ia2ChunkedRenderingExperiment.Configuration;
    public IChunkedRenderingConfiguration UiaChunkedRenderingConfiguration => uiaChunkedRenderingExperiment.Configuration;
}
