/*
 * Bundles the five credential kinds into one tuple in one of two shapes: the first four slots with
 * Item5 null, or only Item5 with the other four null.
 */
using System;

namespace Elvera.AddIn.Interfaces
{
  public class AccountCredentialsTuple : Tuple<UserAccountTokenCredentials, UserAccountCredentialsMigration, UserAccountCredentials, UserAccountGoogleCredentials, UserAccountOAuthCredentials>
  {
    public AccountCredentialsTuple(
      UserAccountTokenCredentials item1,
      UserAccountCredentialsMigration item2,
      UserAccountCredentials item3,
      UserAccountGoogleCredentials item4)
      : base(item1, item2, item3, item4, (UserAccountOAuthCredentials) null)
    {
    }

    /// <summary>
    /// Item5 is non-null here only if the caller passes a non-null OAuth item.
    /// </summary>
    public AccountCredentialsTuple(UserAccountOAuthCredentials item)
      : base((UserAccountTokenCredentials) null, (UserAccountCredentialsMigration) null, (UserAccountCredentials) null, (UserAccountGoogleCredentials) null, item)
    {
    }
  }
}
