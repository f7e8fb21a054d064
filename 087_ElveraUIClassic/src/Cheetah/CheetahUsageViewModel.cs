/*
 * Tracks prompt usage for the assistant and turns it into a text, a tooltip and visibility flags
 * for a usage display. The constructor subscribes to an observable of optional usage. Each Some
 * value goes through UpdateUsage, which stores the usage, recomputes the text and tooltip, and
 * finally marks the info visible; None values are ignored. Four flags combine premium status,
 * remaining prompts and the unlimited case, and at most one of them is true at a time.
 * OpenUpgradeUrl raises OpenUpgradeUrlEvent with a URL chosen from those flags, and Dispose ends
 * the subscription through the DisposeBag.
 */
using System;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.UI.Common.Utils.Commands;
using Elvera.UI.Classic.Properties;
using Elvera.Utils.Disposable;
using LanguageExt;

namespace Elvera.UI.Classic.Cheetah
{
    public class CheetahUsageViewModel : ViewModelBase, IDisposable
    {
        private const string _freeUpgradeUrl = "https://www.vendor.example/plans?utm_medium=internal&utm_source=upHook&utm_campaign=windowsExtensionGoPrompts";
        private const string _premiumSupportUrl = "https://support.vendor.example/hc/en-us/requests/new#/";

        /// <summary>
        /// Holds the usage subscription so that Dispose can end it.
        /// </summary>
        private readonly DisposeBag _disposeBag = DisposeBag.Empty;

        private CheetahUsage _currentUsage;
        /// <summary>
        /// Fixed at construction; usage updates never change it.
        /// </summary>
        private bool _isPremiumUser;
        private bool _isUnlimited;
        private bool _isPromptsInfoVisible;
        private string _promptsRemainingText;
        private string _promptsRemainingTooltip;
        private bool _userHasPromptsRemaining;

        public CheetahUsageViewModel(bool isPremiumUser, IObservable<Option<CheetahUsage>> usageObs)
        {
            _isPremiumUser = isPremiumUser;
            // The info stays hidden and UserHasPromptsRemaining stays true until the first usage
            // arrives, so none of the four button flags is true before then.
            IsPromptsInfoVisible = false;
            PromptsRemainingText = string.Empty;
            PromptsRemainingTooltip = string.Empty;
            UserHasPromptsRemaining = true;
            try
            {
                // If subscribing throws ObjectDisposedException, it is swallowed, leaving no
                // subscription and the info hidden.
                _disposeBag.Add(usageObs.SubscribeX(usageOption => usageOption.Iter(UpdateUsage)));
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Raised by OpenUpgradeUrl with the chosen URL; nothing happens if no handler is attached.
        /// </summary>
        public Event<string> OpenUpgradeUrlEvent;

        public string PromptsRemainingText
        {
            get => _promptsRemainingText;
            private set => SetProperty(ref _promptsRemainingText, value);
        }

        public string PromptsRemainingTooltip
        {
            get => _promptsRemainingTooltip;
            private set => SetProperty(ref _promptsRemainingTooltip, value);
        }

        [ComputedProperty(nameof(IsPromptsInfoVisible), nameof(UserHasPromptsRemaining))]
        public bool IsFreePromptsEmptyButtonVisible =>
            IsPromptsInfoVisible && !_isPremiumUser && !UserHasPromptsRemaining;

        [ComputedProperty(nameof(IsPromptsInfoVisible), nameof(UserHasPromptsRemaining))]
        public bool IsFreePromptsRemainingButtonVisible =>
            IsPromptsInfoVisible && !_isPremiumUser && UserHasPromptsRemaining;

        /// <summary>
        /// The premium flags also require a limited allocation, so a premium user with _isUnlimited
        /// set sees neither of them.
        /// </summary>
        [ComputedProperty(nameof(IsPromptsInfoVisible), nameof(UserHasPromptsRemaining))]
        public bool IsPremiumPromptsEmptyButtonVisible =>
            IsPromptsInfoVisible && _isPremiumUser && !UserHasPromptsRemaining && !_isUnlimited;

        [ComputedProperty(nameof(IsPromptsInfoVisible), nameof(UserHasPromptsRemaining))]
        public bool IsPremiumPromptsRemainingInfoVisible =>
            IsPromptsInfoVisible && _isPremiumUser && UserHasPromptsRemaining && !_isUnlimited;

        public bool IsPromptsInfoVisible
        {
            get => _isPromptsInfoVisible;
            private set => SetProperty(ref _isPromptsInfoVisible, value);
        }

        public bool UserHasPromptsRemaining
        {
            get => _userHasPromptsRemaining;
            private set => SetProperty(ref _userHasPromptsRemaining, value);
        }

        public void OpenUpgradeUrl()
        {
            // The free URL is used only while a free-user button is visible. A premium user, or a
            // free user before any usage has arrived, gets the support URL.
            var url = (IsFreePromptsEmptyButtonVisible || IsFreePromptsRemainingButtonVisible)
                ? _freeUpgradeUrl
                : _premiumSupportUrl;

            OpenUpgradeUrlEvent?.Invoke(url);
        }

        public void Dispose()
        {
            _disposeBag.Dispose();
        }

        private void UpdateUsage(CheetahUsage usage)
        {
            _currentUsage = usage;
            // Exact match on an allocation of 10000; any other allocation counts as limited.
            _isUnlimited = usage.PromptsAllocated == 10000;
            // The text and tooltip are computed after _currentUsage and _isUnlimited are stored,
            // since both read them. IsPromptsInfoVisible is set last, so the display appears with
            // every value already in place.
            PromptsRemainingText = GetPromptsRemainingText();
            PromptsRemainingTooltip = GetPromptsRemainingTooltip();
            UserHasPromptsRemaining = _currentUsage.HasPromptsRemaining;
            IsPromptsInfoVisible = true;
        }

        private string GetPromptsRemainingText()
        {
            // A free user with zero or negative remaining gets the empty message. Premium users
            // always get the count, for example 0, formatted into the format string.
            if (_currentUsage.PromptsRemaining <= 0 && !_isPremiumUser)
            {
                return Resources.Cheetah_PromptsRemainingEmpty_Free;
            }

            return string.Format(Resources.Cheetah_PromptsRemaining_Format, _currentUsage.PromptsRemaining);
        }

        private string GetPromptsRemainingTooltip()
        {
            // Exactly zero remaining gives an upgrade tooltip chosen by premium status. A negative
            // count falls through to the refill branches.
            if (_currentUsage.PromptsRemaining == 0)
            {
                return _isPremiumUser
                    ? Resources.Cheetah_PromptsRemaining_Tooltip_Premium_Upgrade
                    : Resources.Cheetah_PromptsRemaining_Tooltip_Free_Upgrade;
            }

            // The time to refill is rounded up by adding one unit. For example, 2 days 5 hours
            // gives Days 2 and shows 3 days; 3 hours 20 minutes gives Days 0 and Hours 3 and shows
            // 4 hours.
            var timeSpan = _currentUsage.RefillDate.Subtract(DateTimeOffset.UtcNow);
            if (timeSpan.Days > 0)
            {
                return string.Format(Resources.Cheetah_PromptsRemaining_Tooltip_NextRefill_Days_Format,
                    _currentUsage.PromptsRemaining,
                    _currentUsage.PromptsAllocated,
                    timeSpan.Days + 1);
            }

            if (timeSpan.Hours > 0)
            {
                return string.Format(Resources.Cheetah_PromptsRemaining_Tooltip_NextRefill_Hours_Format,
                    _currentUsage.PromptsRemaining,
                    _currentUsage.PromptsAllocated,
                    timeSpan.Hours + 1);
            }

            // Reached when under an hour remains or the refill date has passed, since both leave
            // Days and Hours at zero or below.
            return string.Format(Resources.Cheetah_PromptsRemaining_Tooltip_NextRefill_LessThan_Format,
                _currentUsage.PromptsRemaining,
                _currentUsage.PromptsAllocated);
        }
    }
}
