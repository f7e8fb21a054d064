namespace Elvera.Services.Auth.Data
{
    /// <summary>
    /// State of a sign-in session. The parts name the same states in several ways (a generation of
    /// the client each): those names are aliases of one value, so every caller compares alike.
    /// </summary>
    public enum AuthStatus
    {
        /// <summary>
        /// The service answered with an anonymous (signed-out) user.
        /// </summary>
        Anonymous,

        /// <summary>
        /// A user is signed in.
        /// </summary>
        Auth,

        /// <summary>
        /// The session's tokens were refused, so the user was logged out and must sign in again.
        /// </summary>
        ForcedLogin,

        /// <summary>
        /// The session has no tokens yet.
        /// </summary>
        SignInRequired,

        /// <summary>
        /// The signed-in user's organization requires a client the user is not compliant with.
        /// </summary>
        AuthNotCompliant,

        /// <summary>
        /// The service answered with an error.
        /// </summary>
        AuthStatusError,

        /// <summary>
        /// The service could not be reached or gave no usable answer.
        /// </summary>
        Failure,

        /// <summary>
        /// The service refuses this client version.
        /// </summary>
        ForceUpdateRequired,

        /// <summary>
        /// The service refuses users of a blocked country.
        /// </summary>
        StandWithUkraine,

        /// <summary>
        /// A sign-in is under way.
        /// </summary>
        InProgress,

        AuthLoggedIn = Auth,
        LoggedIn = Auth,
        SignedIn = Auth,
        Authorized = Auth,
        Success = Auth,
        AuthLoggedOut = Anonymous,
        SignedOut = Anonymous,
        Unauthenticated = Anonymous
    }
}
