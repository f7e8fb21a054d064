/*
 * Holds a code verifier and its paired code challenge as one immutable value, set once by the
 * constructor.
 */
namespace Elvera.AddIn.UI.ViewModel
{
    public struct OAuthCodesVerifier
    {
        public readonly string CodeVerifier;

        public readonly string CodeChallenge;

        public OAuthCodesVerifier(string codeVerifier, string codeChallenge)
        {
            this.CodeVerifier = codeVerifier;
            this.CodeChallenge = codeChallenge;
        }
    }
}
