using System;
using System.Windows.Media;
using Elvera.Services.CoreApi.CheckingService.Models;
using LanguageExt;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    /// <summary>
    /// The empty card before any suggestion was addressed, in one of its wordings picked at random
    /// and not the one shown last; a single word always gets the "looking good" wording.
    /// </summary>
    public class RandomizedNoAlertsViewModel : NoAlertsViewModel
    {
        private const int EmptyStatesCount = 2;
        private static readonly Random _random = new Random();

        public RandomizedNoAlertsViewModel(int previousEmptyStateIndex, int addressedSuggestionCount, bool textContainsMultipleWords,
            ImageSource toneDetectorIcon, Option<CapiSessionUuid> sessionId, bool accountForFooter)
            : this(textContainsMultipleWords ? NextIndex(previousEmptyStateIndex) : 1, addressedSuggestionCount, toneDetectorIcon,
                sessionId, accountForFooter)
        {
        }

        private RandomizedNoAlertsViewModel(int emptyStateIndex, int addressedSuggestionCount, ImageSource toneDetectorIcon,
            Option<CapiSessionUuid> sessionId, bool accountForFooter)
            : base(addressedSuggestionCount, emptyStateIndex == 0, toneDetectorIcon, accountForFooter)
        {
            EmptyStateIndex = emptyStateIndex;
            SessionId = sessionId;
        }

        /// <summary>
        /// Which wording was picked, to avoid it next time.
        /// </summary>
        public int EmptyStateIndex { get; }

        public Option<CapiSessionUuid> SessionId { get; }

        private static int NextIndex(int previousEmptyStateIndex)
        {
            if (previousEmptyStateIndex < 0 || previousEmptyStateIndex >= EmptyStatesCount)
            {
                return _random.Next(EmptyStatesCount);
            }

            var index = _random.Next(EmptyStatesCount - 1);
            return index >= previousEmptyStateIndex ? index + 1 : index;
        }
    }
}
