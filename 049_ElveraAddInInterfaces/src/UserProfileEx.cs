/*
 * Classifies a user profile as Free, Trial or Premium. The free flag wins over subscription flags,
 * and missing profile data or no active subscription gives null.
 */
namespace Elvera.AddIn.Interfaces
{
  public static class UserProfileEx
  {
    public static string GetUserTypeString(this IUserProfile userProfile)
    {
      var data = userProfile.UserProfileData;
      if (data == null)
        return null;
      if (data.IsFreeUser)
        return "Free";
      if (!data.HasActiveSubscription)
        return null;
      return data.IsOnTrial ? "Trial" : "Premium";
    }
  }
}
