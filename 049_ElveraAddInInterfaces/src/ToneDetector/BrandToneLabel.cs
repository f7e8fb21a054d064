namespace Elvera.AddIn.Interfaces.ToneDetector
{
    /// <summary>
    /// FYI about brandTone meaning:
    ///
    /// Brand Tone measures how on brand a passage is
    /// relative to the organization’s brand ‘style guide.’
    /// Which means, the tone dimension applies only when the organization's administrator sets up a brand tone
    /// for one of the available emotions.
    /// </summary>
    public enum BrandToneLabel
    {
        /// <summary>
        /// We don't know the brand tone label because the paragraph wasn't enough long.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Undefined is 0, so an unset or default BrandToneLabel reads as Undefined rather than On.
        /// </summary>
        On,
        Off,
        BrandTone,
        NotBrandTone,
        NotDetected,
        Selected
    }
}
