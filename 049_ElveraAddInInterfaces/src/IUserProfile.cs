/*
 * A user's name, current profile data, an observable stream of profile data, and features.
 */
using System;

namespace Elvera.AddIn.Interfaces
{
  public interface IUserProfile
  {
    string Username { get; }
    IUserProfileData UserProfileData { get; }
    IObservable<IUserProfileData> UserProfileDataObservable { get; }
    IUserFeatures UserFeatures { get; }
  }
}
