/*
 * Wraps the LZString library's URI-safe compression and turns any exception into an empty string.
 */
using LZStringCSharp;

namespace Elvera.AddIn.Utils
{
    public class LZString
    {
        public static string CompressToEncodedURIComponent(string data)
        {
            try
            {
                return LZStringCSharp.LZString.CompressToEncodedURIComponent(data);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
