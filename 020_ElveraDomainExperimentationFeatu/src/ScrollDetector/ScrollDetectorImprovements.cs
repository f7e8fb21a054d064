using System;
using Elvera.Domain.Experimentation.Base.Configurations;
using Elvera.Domain.Experimentation.Base.Experiments;
using Elvera.Domain.Experimentation.Base.Features;

namespace Elvera.Domain.Experimentation.Features.ScrollDetector;

public interface IScrollDetectorImprovementsFeature : IFeature
{
    public IScrollDetectorImprovementsConfig Configuration { get; }
}

public interface IScrollDetectorImprovementsConfig
{
    /// <summary>
    /// This flag indicates whether to let a user move their cursor a little bit while holding the mouse button.
    /// If the user moves their cursor more than a given threshold, we cancel the mouse interaction.
    /// </summary>
    bool EnableMouseHoldMoveThreshold { get; }
    
    /// <summary>
    /// Defines a number of pixels a user can move their cursor while holding the mouse button
    /// at the scaling-neutralized level, i.e. at the logical level of the program.
    /// </summary>
    int MouseHoldMoveThresholdPixels { get; }
}

[Serializable]
public class ScrollDetectorImprovementsConfig : IScrollDetectorImprovementsConfig, 
    IExperimentConfiguration<ScrollDetectorImprovementsConfig>
{
    /// <summary>
    /// Returns a fresh instance, so the defaults are the threshold check off and a 10-pixel
    /// tolerance.
    /// </summary>
    public ScrollDetectorImprovementsConfig GetDefaultConfiguration()
    {
        return new ScrollDetectorImprovementsConfig();
    }
    
    public bool EnableMouseHoldMoveThreshold { get; init; }
    /// <summary>
    /// Defaults to 10 logical pixels, but it only takes effect when EnableMouseHoldMoveThreshold is
    /// true, which defaults to false.
    /// </summary>
    public int MouseHoldMoveThresholdPixels { get; init; } = 10;
}

public class ScrollDetectorImprovementsExperiment : ExperimentBase<ScrollDetectorImprovementsConfig>
{
    /// <summary>
    /// The experiment key must match the name the experiment is registered under; variants are
    /// "test" and "control".
    /// </summary>
    public ScrollDetectorImprovementsExperiment()
        : base("llama_win_scroll_detector_improvements", "test", "control")
    {}
}

public class ScrollDetectorImprovementsFeature : FeatureBase, IScrollDetectorImprovementsFeature
{
    private ScrollDetectorImprovementsExperiment experiment;

    public ScrollDetectorImprovementsFeature(ScrollDetectorImprovementsExperiment experiment) : base(experiment)
    {
        this.experiment = experiment;
    }

    public IScrollDetectorImprovementsConfig Configuration => experiment.Configuration;
}
