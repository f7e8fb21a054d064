/*
 * Plans page shown after the survey: it lists fixed free features plus a subtitle, a badge and
 * four premium traits chosen by the user's role, and forwards UpgradeCommand to the listener. All
 * three role lookups use the same key, the given role or Other when it is null. A role missing
 * from any table makes that property throw KeyNotFoundException when it is read, so every table
 * must cover the same roles.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Elvera.Desktop.Core.Onboarding;

namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public class PersonalizedPlansViewModel : PageOnboardingViewModel
    {
        public PersonalizedPlansViewModel(IOnboardingViewModelListener listener, UserRole? userRole): base(listener, "personalizedUpgradeToPremium")
        {
            _userRole = userRole;
        }

        private readonly UserRole? _userRole;

        private ICommand _upgradeCommand;

        public ICommand UpgradeCommand => GetCommand(ref _upgradeCommand, Upgrade);

        public IEnumerable<string> FreeTraitsList => _freeTraits;

        /// <summary>
        /// Example: for Student this reads the academic-writing subtitle and the badge BEST FOR
        /// STUDENTS; for a null role it reads the Other subtitle, which also offers the free plan.
        /// </summary>
        public string PlansSubTitle => _subTitleByUserRole[_userRole ?? UserRole.Other];

        public string PremiumTraitsBadge => _badgeByUserRole[_userRole ?? UserRole.Other];

        /// <summary>
        /// Student and Work get the same four traits in the same order; Other swaps Conciseness for
        /// Tone detection and reorders them.
        /// </summary>
        public IEnumerable<PremiumTrait> PremiumTraits => _premiumTraitsByRole[_userRole ?? UserRole.Other];

        /// <summary>
        /// Shared by every instance: the same three basic features whatever the role.
        /// </summary>
        private static readonly IEnumerable<string> _freeTraits = new List<string>()
        {
            "Spelling",
            "Grammar",
            "Punctuation",
        };

        private static readonly Dictionary<UserRole, string> _subTitleByUserRole = new Dictionary<UserRole, string> {
            {UserRole.Student, "Unlock Elvera Premium’s advanced features to improve your academic writing."},
            {UserRole.Work, "Unlock Elvera Premium’s advanced features to up-level your workplace communication."},
            {UserRole.Other, "Unlock advanced features with Premium, or continue with a free plan for basic corrections."}
        };

        private static readonly Dictionary<UserRole, string> _badgeByUserRole = new Dictionary<UserRole, string> {
            {UserRole.Student, "BEST FOR STUDENTS"},
            {UserRole.Work, "BEST FOR WRITING AT WORK"},
            {UserRole.Other, "BEST FOR EMAILS, MESSAGES, AND BLOGS"}
        };

        /// <summary>
        /// Unlike the other tables this one is per instance, so each page builds its own trait
        /// arrays.
        /// </summary>
        private readonly Dictionary<UserRole, IEnumerable<PremiumTrait>> _premiumTraitsByRole = new Dictionary<UserRole, IEnumerable<PremiumTrait>>
        {
            {
                UserRole.Student,
                new PremiumTrait[]
                {
                    new PremiumTrait(
                        "Plagiarism",
                        "Detect plagiarism in your text."
                        ),
                    new PremiumTrait(
                        "Conciseness",
                        "Make every sentence concise."
                        ),
                    new PremiumTrait("Readability", "Make every sentence easy to read."),
                    new PremiumTrait("Word choice", "Find vibrant words to enliven your message.")
                }
            },
            {
                UserRole.Work,
                new PremiumTrait[]
                {
                    new PremiumTrait("Plagiarism", "Detect plagiarism in your text."),
                    new PremiumTrait("Conciseness", "Make every sentence concise."),
                    new PremiumTrait("Readability", "Make every sentence easy to read."),
                    new PremiumTrait("Word choice", "Find vibrant words to enliven your message.")
                }
            },
            {
                UserRole.Other,
                new PremiumTrait[]
                {
                    new PremiumTrait("Tone detection", "Adjust the tone of your writing."),
                    new PremiumTrait("Readability", "Make every sentence easy to read."),
                    new PremiumTrait("Plagiarism", "Detect plagiarism in your text."),
                    new PremiumTrait("Word choice", "Find vibrant words to enliven your message.")
                }
            }
        };

        /// <summary>
        /// Only reports the upgrade; finishing still goes through the base FinishCommand under
        /// personalizedUpgradeToPremium.
        /// </summary>
        private void Upgrade()
        {
            Listener?.OnUpgrade();
        }
    }
}
