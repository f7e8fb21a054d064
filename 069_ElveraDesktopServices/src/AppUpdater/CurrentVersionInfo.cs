/*
 * Holds a read-only snapshot of the running version and user attributes. The constructor turns
 * Option inputs into null-friendly values, so readers of the properties need no LanguageExt types.
 */
using System;
using System.Collections.Generic;
using LanguageExt;

namespace Elvera.Desktop.Services.AppUpdater
{
    public class CurrentVersionInfo
    {
        public string CurrentVersion { get; }
        public string UserId { get; }
        public string InstitutionId { get; }
        public bool IsPremium { get; }
        public bool IsPro { get; }
        public int? OrganizationMaxUsers { get; }
        public IEnumerable<string> Experiments { get; }

        public CurrentVersionInfo(
            Version currentVersion,
            string userId,
            Option<string> institutionId,
            bool isPremium,
            bool isPro,
            IEnumerable<string> experiments,
            Option<int> organizationMaxUsers)
        {
            // ToString(4) always gives all four parts, for example 1.2.3.4. It throws
            // ArgumentException if the Version lacks build or revision parts, such as new
            // Version(1, 2).
            CurrentVersion = currentVersion.ToString(4);
            UserId = userId;
            // IfNoneUnsafe allows a null result, so None becomes a null string.
            InstitutionId = institutionId.IfNoneUnsafe((string)null);
            IsPremium = isPremium;
            IsPro = isPro;
            Experiments = experiments;
            // Some(5) gives 5 and None gives null.
            OrganizationMaxUsers = organizationMaxUsers.MatchUnsafe(
                m => (int?)m,
                () => (int?)null);
        }
    }
}
