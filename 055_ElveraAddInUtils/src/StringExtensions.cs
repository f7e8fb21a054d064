namespace Elvera.AddIn.Utils
{
    public static class StringExtensions
    {
        /// <summary>The characters in reverse order.</summary>
        public static string ReverseString(this string text)
        {
            var chars = text.ToCharArray();
            System.Array.Reverse(chars);
            return new string(chars);
        }

        /// <summary>The text with its first character in lower case (an enum name as tracking writes it).</summary>
        public static string ToLowerFirstChar(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : char.ToLowerInvariant(text[0]) + text.Substring(1);
        }
    }
}
