/*
 * Builds an immutable description of a user's institution and reduces its organization type to one
 * educational flag. The public constructor takes that flag from a typed organization type.
 * FromOAuth2UserData takes it from the raw type string instead, and returns None when no company
 * name is present. Both paths end in the private constructor, which only assigns fields.
 * GetOrganizationType separately filters raw type strings against the known list.
 */
using System;
using System.Linq;
using System.Security.Policy;
using Elvera.Auth.Data;
using Elvera.Services.OAuth2.Models;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Services.Auth.Data
{
    public class InstitutionInfo
    {
        /// <summary>
        /// These are the type strings GetOrganizationType lets through; matching is exact and
        /// case-sensitive, so "gov" yields null.
        /// </summary>
        private static readonly string[] _validOrganizationTypes = { "BUSINESS", "K12", "EDU", "GOV", "NGO" };

        private static readonly string[] _eduOrganizationTypes = { "K12", "EDU" };

        /// <summary>
        /// Sets the educational flag when the type has IsEducational or IsK12; a missing type
        /// counts as not educational.
        /// </summary>
        public InstitutionInfo(string id,
            string companyName,
            Option<OrganizationType> institutionType,
            Option<Url> logoUrl,
            Option<OnboardingType> onboardingType,
            bool styleGuideEnabled,
            Option<int> maxUsers)
            : this(id,
                companyName,
                institutionType.Map(item => item.IsEducational || item.IsK12).IfNone(false),
                logoUrl,
                onboardingType,
                styleGuideEnabled,
                maxUsers)
        {
        }

        private InstitutionInfo(
            string id,
            string companyName,
            bool isEducational,
            Option<Url> logoUrl,
            Option<OnboardingType> onboardingType,
            bool styleGuideEnabled,
            Option<int> maxUsers)
        {
            Id = id;
            CompanyName = companyName;
            LogoUrl = logoUrl;
            IsEducational = isEducational;
            OnboardingType = onboardingType;
            StyleGuideEnabled = styleGuideEnabled;
            MaxUsers = maxUsers;
        }

        public string Id { get; }

        public string CompanyName { get; }

        public Option<Url> LogoUrl { get; }

        public bool IsEducational { get; }

        public Option<OnboardingType> OnboardingType { get; }

        public bool StyleGuideEnabled { get; }

        public Option<int> MaxUsers { get; }

        public static string GetOrganizationType(OAuth2.Models.InstitutionInfo institutionInfo)
        {
            // A null institution gives a null type, which Contains rejects, so the method returns
            // null.
            var organizationType = institutionInfo?.OrganizationType;
            return _validOrganizationTypes.Contains(organizationType)
                ? organizationType
                : null;
        }

        public static Option<InstitutionInfo> FromOAuth2UserData(UserData userData)
        {
            var institutionInfo = userData.InstitutionInfo;
            var voxInfo = institutionInfo?.VoxInfo;
            var organization = voxInfo?.CompanyName;
            // A non-null company name proves that institutionInfo and voxInfo are non-null, and
            // the later unguarded Id and StyleGuideEnabled accesses depend on that.
            if (organization == null)
                return None;

            // A null logo URL is passed on as null, which the Option<Url> parameter turns into
            // None; otherwise the string is wrapped in a Url.
            var logoUrl = voxInfo?.LogoUrl;
            return new InstitutionInfo(
                institutionInfo.Id.ToString(),
                companyName: organization,
                isEducational: _eduOrganizationTypes.Contains(institutionInfo?.OrganizationType),
                logoUrl: logoUrl == null ? null : new Url(logoUrl),
                onboardingType: StringToOnboardingType(institutionInfo?.OnboardingType),
                styleGuideEnabled: voxInfo.StyleGuideEnabled,
                maxUsers: Optional(institutionInfo?.MaxUsers));
        }

        /// <summary>
        /// Only exact matches count: "MANAGED" and "SELF_SERVED" map to onboarding types, and any
        /// other string or null gives None.
        /// </summary>
        private static Option<OnboardingType> StringToOnboardingType(string onboardingType = null)
        {
            switch (onboardingType)
            {
                case "MANAGED":
                    return Some(Elvera.Auth.Data.OnboardingType.Managed);
                case "SELF_SERVED":
                    return Some(Elvera.Auth.Data.OnboardingType.SelfServe);
                default:
                    return None;
            }
        }
    }
}
