using System;

namespace Elvera.Services.CoreApi.Session.Dlp.TextReplacement
{
    /// <summary>
    /// Finds the sensitive parts of a text and puts what the replacer returns in their place.
    /// </summary>
    internal interface ITextReplacementStrategy
    {
        string ReplaceInText(string text, Func<string, string> replacer);
    }
}
