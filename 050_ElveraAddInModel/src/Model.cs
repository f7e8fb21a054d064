/*
 * Builds a user model from a stream of logged-in authentication results and derives feature
 * switches from it. FromAuthResult2 emits a new User each time the logged-in user id changes. Each
 * User holds a profile property fed by the same stream, mapped through UserProfileDataImpl, which
 * flattens auth, group and subscription data and replaces absent optional values with defaults.
 * UserFeatures shares that property and reads it on every access, so its answers follow the
 * current profile rather than a copy taken when it was built. Feature checks combine experimental
 * group membership, username suffixes, institution settings and constant switches.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Utils;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Batteries;
using Elvera.Logging;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace Elvera.AddIn.Model
{
    public class User : IUserProfile
    {
        /// <summary>
        /// The same property instance is handed to UserFeatures, so both objects always read the
        /// same current profile.
        /// </summary>
        readonly IObservableProperty<IUserProfileData> userProfileData;
        readonly string username;

        /// <summary>
        /// A new User is created only when the user id changes; repeated emissions with the same id
        /// are dropped here. Each User's profile stream is a Select over the whole authLoggedIn
        /// sequence, not just the item that created it. For example, emissions for ids A, A, B
        /// yield two Users, and the second A is never turned into a User here. The username is the
        /// auth username, or else the email when present, or else an empty string.
        /// </summary>
        public static IObservable<User> FromAuthResult2(IObservable<AuthStatusInternal<Tuple<AuthDetails, AuthUserData, DapiUserData, Api.Data.SubscriptionUserData>>.AuthLoggedIn> authLoggedIn)
        {
            return authLoggedIn
                .DistinctUntilChanged(x => x.Item.Item2?.Id)
                .Select(x =>
                    new User(
                        string.IsNullOrEmpty(x.Item.Item1.Username) ? (x.Item.Item2.Email.IsSome() ? x.Item.Item2.Email.Value : string.Empty) : x.Item.Item1.Username,
                        authLoggedIn.Select(y => new UserProfileDataImpl(y.Item.Item2, y.Item.Item3, y.Item.Item4)))
                );
        }

        public IUserProfileData UserProfileData
        {
            // The observable constructor passes null to AsProperty, so a read before any profile
            // has arrived may return null.
            get { return userProfileData.Value; }
        }

        /// <summary>
        /// Only the observable constructor assigns this; the snapshot constructor leaves it null.
        /// </summary>
        public IObservable<IUserProfileData> UserProfileDataObservable { get; }

        /// <summary>
        /// Wraps one fixed profile in an ObservableProperty instead of following a stream.
        /// </summary>
        private User(string username, IUserProfileData userProfileData)
        {
            this.userProfileData = new ObservableProperty<IUserProfileData>(userProfileData, true);
            this.username = username;
            UserFeatures = new UserFeatures(username, this.userProfileData);
        }

        private User(string username, IObservable<IUserProfileData> userProfileDataObservable)
        {
            this.UserProfileDataObservable = userProfileDataObservable;
            this.userProfileData = userProfileDataObservable.AsProperty(null);
            this.username = username;
            // UserFeatures receives the property built from the stream, not the raw stream, so its
            // synchronous getters can read a current value.
            UserFeatures = new UserFeatures(username, userProfileData);
        }

        public string Username
        {
            get { return username; }
        }

        public IUserFeatures UserFeatures { get; private set; }

        /// <summary>
        /// User profile data wrapper that hides null values in auto settings FSharpOption.
        /// Use it to get values from AuthUserData.
        /// </summary>
        public class UserProfileDataImpl : IUserProfileData
        {
            readonly AuthUserData userData;
            readonly DapiUserData dapiUserData;
            readonly Api.Data.SubscriptionUserData subUserData;

            public bool IsFreeUser
            {
                get { return userData.UserType.IsFree; }
            }

            public bool IsClaimedUser
            {
                get { return userData.HasClaimedGroup; }
            }

            public bool HasActiveSubscription
            {
                get { return userData.UserType.IsPremium; }
            }

            public bool IsOnTrial
            {
                // An absent trial flag reads as false rather than failing.
                get { return userData.IsTrial.TryGetSome(() => false); }
            }

            public string LoginType
            {
                // Absent optional strings here and in the token getters below read as null.
                get { return userData.LoginType.TryGetSome(() => null); }
            }

            public string UserId
            {
                get
                {
                    return userData.Id;
                }
            }

            public string AuthToken
            {
                get { return userData.AuthToken; }
            }

            public string CsrfToken
            {
                get { return userData.CsrfToken.TryGetSome(() => null); }
            }

            public string TDIToken
            {
                get { return userData.TDIToken.TryGetSome(() => null); }
            }

            public bool HasFreebieGroup
            {
                get { return userData.HasFreebieGroup; }
            }

            /// <summary>
            /// Constant; it does not depend on the user data.
            /// </summary>
            public bool IsFreemium => true;

            public string[] ExperimentalGroups
            {
                // Builds a new array from the groups on every read, and UserFeatures reads this
                // for each group check.
                get { return dapiUserData.Groups.ToArray(); }
            }

            public Api.Data.PaymentMethodType PaymentMethod
            {
                get { return subUserData.PaymentMethod; }
            }

            public bool Proofit
            {
                get { return userData.EditorFeatures.Proofit; }
            }

            public string InstitutionName
            {
                get
                {
                    return userData.InstitutionInfo.TryGetSome(() => null)?.Name;
                }
            }

            public long InstitutionId
            {
                get
                {
                    // Absent institution info, an absent id and a non-numeric id all give 0. For
                    // example, "123" gives 123 and "abc" gives 0. UserFeatures treats values above
                    // 0 as institution membership.
                    if (long.TryParse(userData.InstitutionInfo.TryGetSome(() => null)?.Id, out long id))
                    {
                        return id;
                    }

                    return 0;
                }
            }

            public bool VoxEnabled
            {
                // Comparing with true makes a missing institution read as false.
                get { return userData.InstitutionInfo.TryGetSome(() => null)?.VoxEnabled == true; }
            }

            /// <summary>
            /// Cache for VoxInfo, filled on the first read.
            /// </summary>
            private Option<IVoxInfo> voxInfo = null;
            public Option<IVoxInfo> VoxInfo
            {
                get
                {
                    // The first read builds the option and stores it in the field, and later reads
                    // return the stored value. This does not go stale because userData is
                    // readonly.
                    if (voxInfo == null)
                    {
                        var voxInfo = userData
                            .InstitutionInfo
                            .TryGetSome(() => null)
                            ?.VoxInfo;
                        // No institution or no vox info gives None; otherwise the value is wrapped
                        // in VoxInfoImpl.
                        this.voxInfo = voxInfo == null
                            ? Option<IVoxInfo>.None
                            : Option<IVoxInfo>.Some(new VoxInfoImpl(voxInfo.Value));
                    }
                    return voxInfo;
                }
            }

            public bool InstitutionOutlookEnabled
            {
                // Comparing with true makes a missing flag read as false, here and for Word below.
                get { return userData.EditorFeatures.OutlookEnabled == true; }
            }

            public bool InstitutionWordEnabled
            {
                get { return userData.EditorFeatures.WordEnabled == true; }
            }

            public UserProfileDataImpl(AuthUserData userData, DapiUserData dapiUserData, Api.Data.SubscriptionUserData subUserData)
            {
                this.userData = userData;
                this.dapiUserData = dapiUserData;
                this.subUserData = subUserData;
            }
        }
    }

    /// <summary>
    /// Every getter reads userProfileData.Value when it is called, so results change as the user's
    /// profile updates.
    /// </summary>
    public class UserFeatures : IUserFeatures
    {
        #region Capi Flags

        /// <summary>
        /// Although grouped as a flag, it is checked against the experimental groups in the same
        /// way as the groups below.
        /// </summary>
        private const string PolitenessChecks = "officeaddin_politeness_enabled";

        #endregion

        #region ExperimentalGroups

        private const string AutoLoginGroup = "officeaddin_autologin_exp1_enabled";
        private const string CapiLatencyGroup = "officeaddin_capilatency_exp1_enabled";
        private readonly string userName;
        private readonly IObservableProperty<IUserProfileData> userProfileData;

        public bool IsMutedAlertsEnabled { get; } = true;

        // officeaddin_upgrade_state_exp1_enabled1
        // officeaddin_upgrade_state_exp1_enabled2
        // officeaddin_upgrade_state_exp2_enabled1
        // officeaddin_upgrade_state_exp2_enabled2
        private readonly string[] upgradeStateExp1Groups = new[]
        {
            "officeaddin_upgrade_state_exp1_enabled1",
            "officeaddin_upgrade_state_exp1_enabled2",
            "officeaddin_upgrade_state_exp2_enabled1",
            "officeaddin_upgrade_state_exp2_enabled2",
        };

        public bool IsVoxEnabled { get; } = true;

        // officeaddin_clarityai_beta_exp1_enabled1
        // officeaddin_clarityai_beta_exp1_enabled2
        // officeaddin_clarityai_beta_exp2_enabled1
        // officeaddin_clarityai_beta_exp2_enabled2
        // officeaddin_clarityai_beta_insider_enabled
        private readonly string[] ClarityAIBetaGroups = new[]
        {
            "officeaddin_clarityai_beta_exp1_enabled1",
            "officeaddin_clarityai_beta_exp1_enabled2",
            "officeaddin_clarityai_beta_exp2_enabled1",
            "officeaddin_clarityai_beta_exp2_enabled2",
            "officeaddin_clarityai_beta_insider_enabled",
        };

        #endregion

        public bool IsToneDetectorEnabled { get; } = true;

        #region Constructor and Properties

        public UserFeatures(string userName, IObservableProperty<IUserProfileData> userProfileData)
        {
            this.userName = userName;
            this.userProfileData = userProfileData;
        }

        public bool IsAutoLogin
        {
            get
            {
                // Uses an exact, case-sensitive match against the group list.
                return userProfileData.Value.ExperimentalGroups.Any(x => x == AutoLoginGroup);
            }
        }

        public bool IsPolitenessChecksEnabled
        {
            get
            {
                return userProfileData.Value.ExperimentalGroups.Any(x => x == PolitenessChecks);
            }
        }

        /// <summary>
        /// Always true, with no dependency on profile data.
        /// </summary>
        public bool IsPerformanceOptimization
        {
            get
            {
                return true;
            }
        }

        public bool DisableOutlookAutoFeatures
        {
            get
            {
                // Only institution users, with an id above 0, can have Outlook auto features
                // disabled. Id 42 with Outlook disabled gives true, while id 0 gives false
                // whatever the flag says.
                return userProfileData.Value.InstitutionId > 0 && !userProfileData.Value.InstitutionOutlookEnabled;
            }
        }

        /// <summary>
        /// Outlook hosts use the Outlook rule, and every other host type uses the Word rule.
        /// </summary>
        public bool IsAutoFeaturesDisabled(IAddInApplication addInApplication)
        {
            return addInApplication.HostApplication.ApplicationType == OfficeApplicationType.Outlook 
                ? DisableOutlookAutoFeatures
                : DisableWordAutoFeatures;
        }

        public bool DisableWordAutoFeatures
        {
            get
            {
                return userProfileData.Value.InstitutionId > 0 && !userProfileData.Value.InstitutionWordEnabled;
            }
        }

        public bool IsCapiLatencyMeasurements
        {
            get
            {
                return userProfileData.Value.ExperimentalGroups.Any(x => x == CapiLatencyGroup);
            }
        }

        public bool IsUpgradeStateEnabled
        {
            get
            {
                // Evaluates the two username suffix checks before scanning the experimental
                // groups, and stops at the first that holds.
                return IsInternalUser || IsBHFenbeTix || userProfileData.Value.ExperimentalGroups.Any(x => upgradeStateExp1Groups.Contains(x));
            }
        }

        public long InstitutionId
        {
            get
            {
                return userProfileData.Value.InstitutionId;
            }
        }

        public IReadOnlyList<string> ExperimentalGroups
        {
            get
            {
                return userProfileData.Value.ExperimentalGroups;
            }
        }

        public bool IsInternalUser
        {
            get
            {
                // EndsWith(string) compares case-sensitively under the current culture, so the
                // suffix must match exactly in case.
                return userName.EndsWith("@elvera.com");
            }
        }

        private bool IsBHFenbeTix
        {
            get
            {
                return userName.EndsWith("@partner.example");
            }
        }

        #endregion Constructor and Properties


        #region Upgradable features

        /// <summary>
        /// Checks run in order. A user with no active subscription who is not entitled gets
        /// PaywalledFeature. A subscribed user who is not entitled gets UpgradableFeature. An
        /// entitled user with an Empty payment method, who is not internal and has no institution
        /// name, also gets UpgradableFeature. Every other user gets Enabled. For example, an
        /// entitled external user with an Empty payment method and a null institution name gets
        /// UpgradableFeature.
        /// </summary>
        public UpgradableFeatureState Proofit
        {
            get
            {
                var isEntitled = userProfileData.Value.Proofit;
                var isInstitutionLicense = userProfileData.Value.PaymentMethod != Api.Data.PaymentMethodType.Empty;

                if (!userProfileData.Value.HasActiveSubscription && !isEntitled)
                {
                    return UpgradableFeatureState.PaywalledFeature;
                }
                else if (!isEntitled)
                {
                    return UpgradableFeatureState.UpgradableFeature;
                }
                else if (!isInstitutionLicense && !IsInternalUser && string.IsNullOrEmpty(userProfileData.Value.InstitutionName))
                {
                    return UpgradableFeatureState.UpgradableFeature;
                }

                return UpgradableFeatureState.Enabled;
            }
        }

        #endregion

        #region ClarityAI

        /// <summary>
        /// Constant; ClarityAI is on for every user.
        /// </summary>
        public bool IsClarityAIEnabled => true;

        /// <summary>
        /// The second username suffix check alone is enough; otherwise the user needs any one of
        /// the five beta group names.
        /// </summary>
        public bool IsClarityAIBeta => IsBHFenbeTix || ClarityAIBetaGroups.Any(x => userProfileData.Value.ExperimentalGroups.Contains(x));

        #endregion ClarityAI
    }

}
