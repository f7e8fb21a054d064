/*
 * Ranks a passage's brand tone; Neutral is 0, so it is the default value.
 */
namespace Elvera.AddIn.Interfaces.ToneDetector
{
    public enum BrandToneLevel
    {
        Neutral = 0,
        OnBrand,
        OffBrandLow,
        OffBrandHigh,
        Undefined,
        Good,
        Bad,
        Risky
    }
}
