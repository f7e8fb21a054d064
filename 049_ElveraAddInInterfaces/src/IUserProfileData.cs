/*
 * Account snapshot: plan flags, login type, ids and tokens, experimental groups, payment method,
 * institution settings per host, and Vox details. VoxInfo is an Option and VoxEnabled a separate
 * bool; nothing here derives one from the other.
 */
using Elvera.Api.Data;
using LanguageExt;

namespace Elvera.AddIn.Interfaces
{
  public interface IUserProfileData
  {
    bool IsFreeUser { get; }
    bool IsClaimedUser { get; }
    bool HasActiveSubscription { get; }
    bool HasFreebieGroup { get; }
    bool IsOnTrial { get; }
    bool IsFreemium { get; }
    string LoginType { get; }
    string UserId { get; }
    string AuthToken { get; }
    string CsrfToken { get; }
    string TDIToken { get; }
    string[] ExperimentalGroups { get; }
    PaymentMethodType PaymentMethod { get; }
    bool Proofit { get; }
    string InstitutionName { get; }
    long InstitutionId { get; }
    bool InstitutionOutlookEnabled { get; }
    bool InstitutionWordEnabled { get; }

    bool VoxEnabled { get; }

    Option<IVoxInfo> VoxInfo { get; }
  }
}
