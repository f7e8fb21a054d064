namespace Elvera.Common.Batteries.Text
{
    public static class CharExtensions
    {
        /// <summary>
        /// True for a character that ends a word: white space or punctuation.
        /// </summary>
        public static bool IsWordEnd(this char c) => char.IsWhiteSpace(c) || char.IsPunctuation(c);
    }
}
