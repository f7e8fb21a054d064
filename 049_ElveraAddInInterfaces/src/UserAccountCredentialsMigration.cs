/*
 * Username and user ID carried over for credential migration.
 */
namespace Elvera.AddIn.Interfaces {
    public class UserAccountCredentialsMigration {
        public string Username { get; set; }
        public string UserId { get; set; }
    }
}
