/*
 * Builds sign-in URLs from a code challenge; the OAuth one is awaited, the business one returned
 * directly.
 */
using System.Threading.Tasks;

namespace Elvera.AddIn.Interfaces
{
  public interface ISignInOAuthUrlProvider
  {
    Task<string> GetSignInOAuthUrl(string codeChallenge, bool showSuccessStateInBrowser);
    string GetJoinElveraBusinessUrl(string codeChallenge);
  }
}
