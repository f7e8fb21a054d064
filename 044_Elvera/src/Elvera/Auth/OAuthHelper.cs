/*
 * Builds the named-pipe name that ties one sign-in request to its listener, and turns a custom
 * callback URI into an OAuthCodes value. Any mismatch in scheme, host or query returns null
 * instead of throwing. The third field, AuthAction, is never set here and stays null.
 */
using System;
using System.Linq;

namespace Elvera.Auth
{
    public static class OAuthHelper
    {
        /// <summary>
        /// Get the {pipe_name} for communicating between the custom URL handler and the add-in
        /// </summary>
        public static string GetPipeName(string codeChallenge)
        {
            // The pipe server and client both derive the name from the same challenge, so the two
            // ends meet on the pipe opened for that one request.
            return $"elvera-launcher-{codeChallenge}";
        }

        /// <summary>
        /// Parse {code} and {code_challenge} from a custom URL and verify it is properly formatted
        /// </summary>
        public static OAuthCodes? ParseAndVerifyOAuthQueryParams(Uri uri, string expectedScheme)
        {
            if (uri == null)
            {
                return null;
            }

            if (uri.Scheme != expectedScheme)
            {
                return null;
            }

            if (uri.Host != "oauth")
            {
                return null;
            }

            var query = uri?.Query;
            if (string.IsNullOrEmpty(query))
            {
                return null;
            }

            // Only pairs with exactly one '=' survive. For example, "?code=a&code_challenge=b=c&x"
            // keeps just ("code","a"), because "code_challenge=b=c" splits into three parts and
            // "x" into one.
            var queryPairs = query
                .TrimStart('?')
                .Split('&')
                .Select(x => x.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(x => (x.Length == 2) ? Tuple.Create(x[0], x[1]) : null)
                .Where(x => x != null)
                .ToArray();

            // If a key is repeated, the first occurrence wins.
            var code = queryPairs.FirstOrDefault(x => x.Item1 == "code")?.Item2;
            var codeChallenge = queryPairs.FirstOrDefault(x => x.Item1 == "code_challenge")?.Item2;

            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(codeChallenge))
            {
                return null;
            }

            return new OAuthCodes(code, codeChallenge);
        }
    }
}
