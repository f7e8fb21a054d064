/*
 * Holds a Google access token used for sign-in.
 */
namespace Elvera.AddIn.Interfaces {
    public class UserAccountGoogleCredentials {
        public string AccessToken { get; set; }
    }
}
