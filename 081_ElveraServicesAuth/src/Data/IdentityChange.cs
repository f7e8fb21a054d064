namespace Elvera.Services.Auth.Data
{
    /// <summary>
    /// What the auth history learned at an identity change.
    /// </summary>
    public enum IdentityChange
    {
        /// <summary>
        /// A signed-out user was recognized as one who signed in before.
        /// </summary>
        Recognized
    }
}
