using System;
using System.Security.Cryptography;
using System.Text;

namespace Elvera.Auth
{
    /// <summary>
    /// Methods for generating the unique {code} and {code_challenge} per RFC 7636
    /// </summary>
    /// <remarks>
    /// This form of PKCE adds an {code_challenge} from an {code} so we can verify the client does in
    /// face hold the {code} that was used to initiate the request
    /// </remarks>
    public class OAuth : IDisposable
    {
        private readonly RandomNumberGenerator randomNumberGenerator;
        private readonly SHA256 sha256;

        public OAuth()
        {
            randomNumberGenerator = new RNGCryptoServiceProvider();
            sha256 = new SHA256CryptoServiceProvider();
        }

        /// <summary>
        /// Generate a {code}
        /// </summary>
        public string GenerateRandomCodeVerifier()
        {
            // 96 bytes divide by 3, so Base64 gives exactly 128 characters with no padding. That
            // is the top of the 43 to 128 verifier length RFC 7636 allows.
            var codeVerifier = new byte[96];
            randomNumberGenerator.GetBytes(codeVerifier);
            return SafeUrl(Convert.ToBase64String(codeVerifier));
        }

        /// <summary>
        /// Generate a {code_challenge} from a {code}
        /// </summary>
        public string CalculateCodeChallenge(string codeVerifier)
        {
            // The verifier is Base64url text, so ASCII encoding loses nothing. The 32-byte hash
            // gives 44 Base64 characters ending in one '=', which leaves 43 once stripped.
            var hash = sha256.ComputeHash(Encoding.ASCII.GetBytes(codeVerifier));
            return SafeUrl(Convert.ToBase64String(hash));
        }

        public void Dispose()
        {
            randomNumberGenerator.Dispose();
            sha256.Dispose();
        }

        /// <summary>
        /// Replace characters that may break URLs
        /// </summary>
        private string SafeUrl(string urlData)
        {
            if (string.IsNullOrEmpty(urlData))
            {
                return urlData;
            }

            // Turns standard Base64 into unpadded Base64url, the form the S256 method uses.
            return urlData.Replace('+', '-').Replace('/', '_').Replace("=", "");
        }
    }
}
