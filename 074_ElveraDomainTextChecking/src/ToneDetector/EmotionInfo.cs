namespace Elvera.Domain.TextChecking.ToneDetector
{
    /// <summary>
    /// A tone found in the text, as the metrics report it.
    /// </summary>
    public sealed record EmotionInfo(string Name, double Confidence, bool IsBrandTone);
}
