/*
 * OAuth sign-in values: authorization code, code verifier and TDIToken.
 */
namespace Elvera.AddIn.Interfaces {
    public class UserAccountOAuthCredentials {
        public string Code { get; set; }
        public string CodeVerifier { get; set; }
        public string TDIToken { get; set; }
    }
}
