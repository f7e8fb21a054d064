namespace Elvera.Auth
{
    /// <summary>
    /// OAuth PKCE codes containing a {code} and {code_challenge}, and the {auth_action} that a newer
    /// URL handler may send as a third line (null when it is not sent)
    /// </summary>
    public readonly struct OAuthCodes
    {
        public readonly string Code;
        public readonly string CodeChallenge;
        public readonly string AuthAction;

        public OAuthCodes(string code, string codeChallenge, string authAction = null)
        {
            Code = code;
            CodeChallenge = codeChallenge;
            AuthAction = authAction;
        }
    }
}
