/*
 * Helpers that read host-specific settings and the signed-in user's ID and name, preferring token
 * credentials over account credentials.
 */
using LanguageExt;

namespace Elvera.AddIn.Interfaces
{
  public static class UserSettingsEx
  {
    public static IHostSpecificUserSettings GetHostSpecific(this IUserSettings @this, IAddInApplication addInApp) => @this.GetHostSpecific(addInApp.HostApplication.ApplicationType);

    public static string GetUserId(this IUserSettings @this, string defaultValue = null)
    {
      // ?? only skips null, so an empty token UserId does not fall back to account credentials,
      // and the empty string then yields defaultValue.
      var id = @this.UserAccountTokenCredentials?.UserId ?? @this.UserAccountCredentials?.UserId;
      return !(string.IsNullOrEmpty(id)) ? id : defaultValue;
    }

    public static string GetUserName(this IUserSettings @this, string defaultValue = null)
    {
      var name = @this.UserAccountTokenCredentials?.Username ?? @this.UserAccountCredentials?.Username;
      return !(string.IsNullOrEmpty(name)) ? name : defaultValue;
    }
  }
}
