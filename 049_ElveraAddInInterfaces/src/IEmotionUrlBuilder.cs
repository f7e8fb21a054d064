/*
 * Builds a Uri for the given emoji string.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using LanguageExt;

    public interface IEmotionUrlBuilder
    {
        Uri Generate(string emoji);
    }
}
