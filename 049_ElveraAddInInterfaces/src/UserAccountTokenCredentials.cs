/*
 * Token-based sign-in credentials. The constructor is private, so instances come only from the
 * static factories or from UpdateTokenAndUserId. Each of these returns a new object rather than
 * changing an existing one, though the properties stay publicly settable.
 */
namespace Elvera.AddIn.Interfaces
{
  public class UserAccountTokenCredentials
  {
    private UserAccountTokenCredentials()
    {
    }

    public string Username { get; set; }

    public string AuthToken { get; set; }

    public string CSRFToken { get; set; }

    public string TDIToken { get; set; }

    public string UserId { get; set; }

    /// <summary>
    /// Keeps the user's identity but leaves all three tokens null.
    /// </summary>
    public static UserAccountTokenCredentials CleanTokens(
      string userName,
      string userId)
    {
      return new UserAccountTokenCredentials()
      {
        Username = userName,
        UserId = userId,
        AuthToken = null,
        CSRFToken = null,
        TDIToken = null
      };
    }

    public static UserAccountTokenCredentials Create(
      string userName,
      string userId,
      string authToken,
      string csrfToken,
      string tdiToken)
    {
      return new UserAccountTokenCredentials()
      {
        Username = userName,
        UserId = userId,
        AuthToken = authToken,
        CSRFToken = csrfToken,
        TDIToken = tdiToken
      };
    }

    /// <summary>
    /// Carries over only Username; every other value comes from the arguments, so passing null
    /// clears that token.
    /// </summary>
    public UserAccountTokenCredentials UpdateTokenAndUserId(string authToken, string userId, string csrfToken, string tdiToken)
    {
      return new UserAccountTokenCredentials()
      {
        Username = this.Username,
        AuthToken = authToken,
        UserId = userId,
        CSRFToken = csrfToken,
        TDIToken = tdiToken
      };
    }
  }
}
