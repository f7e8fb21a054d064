namespace Elvera.Auth
{
    /// <summary>
    /// OAuth PKCE codes containing a {code} and {code_challenge}
    /// </summary>
    public readonly struct OAuthCodes
    {
        public readonly string Code;
        public readonly string CodeChallenge;

        public OAuthCodes(string code, string codeChallenge)
        {
            Code = code;
            CodeChallenge = codeChallenge;
        }
    }
}
