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
    }
}
