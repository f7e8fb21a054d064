/*
 * Username and password credentials together with a TDIToken string.
 */
namespace Elvera.AddIn.Interfaces {
    public class UserAccountCredentials {
        public string Username { get; set; }
        public string Password { get; set; }
        public string TDIToken { get; set; }
    }
}
