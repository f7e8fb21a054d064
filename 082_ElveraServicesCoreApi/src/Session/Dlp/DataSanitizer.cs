using Elvera.Services.CoreApi.Session.Dlp.TextReplacement;
using Elvera.Services.CoreApi.Session.Dlp.TextReplacement.Strategies;
using Elvera.Services.IxtaVia.Models;

namespace Elvera.Services.CoreApi.Session.Dlp
{
    /// <summary>
    /// Masks the parts of a text that the organization's data-loss prevention patterns match.
    /// Each masked character becomes '*', so the text keeps its length and every position in it
    /// stays where it was.
    /// </summary>
    public class DataSanitizer
    {
        private const char MaskChar = '*';

        private readonly ITextReplacementStrategy _replacementStrategy;

        public DataSanitizer(DlpConfiguration dlpConfiguration)
        {
            _replacementStrategy = new CombinedRegexReplacementStrategy(dlpConfiguration);
        }

        public string Sanitize(string text)
        {
            return _replacementStrategy.ReplaceInText(text, match => new string(MaskChar, match.Length));
        }
    }
}
