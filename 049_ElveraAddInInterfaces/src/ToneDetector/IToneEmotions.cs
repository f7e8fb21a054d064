/*
 * Bundles detected emotions with brand-tone state; InstitutionLogo is a LanguageExt Option, so
 * absence is None rather than null.
 */
using System;
using System.Collections.Generic;
using LanguageExt;

namespace Elvera.AddIn.Interfaces.ToneDetector
{
    public interface IToneEmotions
    {
        IEnumerable<IEmotion> Emotions { get; }

        bool BrandTonesEnabled { get; }
        Option<String> InstitutionLogo { get; }
        
        BrandToneLevel BrandToneLevel { get; }
    }
}
