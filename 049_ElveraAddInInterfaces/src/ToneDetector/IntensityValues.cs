namespace Elvera.AddIn.Interfaces.ToneDetector
{
    /// <summary>
    /// FYI about brandTone meaning:
    ///
    /// Brand Tone measures how on brand a passage is
    /// relative to the organization’s brand ‘style guide.’
    /// Which means, the tone dimension applies only when the organization's administrator sets up a brand tone
    /// for one of the available emotions.
    /// The intensity levels describe how far that emotion has been implemented on a passage by the writer.
    /// </summary>
    public enum IntensityValues
    {
        /// <summary>
        /// Starts at 1, so default(IntensityValues) is 0, which matches no named member; check with
        /// Enum.IsDefined before trusting a value.
        /// </summary>
        VeryLow = 1,
        Low,
        Moderate,
        High,
        VeryHigh,
        Subtle,
        Medium,
        Strong
    }
}
