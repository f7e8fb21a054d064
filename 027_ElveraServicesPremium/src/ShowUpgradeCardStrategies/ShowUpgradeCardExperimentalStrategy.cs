using System;

namespace Elvera.Services.Premium.ShowUpgradeCardStrategies
{
    /// <summary>
    /// Expected results:
    /// Session 1:
    /// 15:00 show card
    /// 15:10 dismiss(count = 1)
    /// 15:20 dismiss(count = 2)
    /// 15:30 dismiss(count = 3)
    /// Repeated attempts show nothing
    ///  
    ///Session 2:
    ///23:32 (+24 hours) show card
    ///23:42 dismiss(count = 1)
    ///23:52 dismiss(count = 2)
    ///... wait 72 hours +24 hours
    ///09:52 show card
    ///10:02 dismiss(count = 1)
    ///10:12 dismiss(count = 2)
    ///Etc.
    /// </summary>
    internal class ShowUpgradeCardExperimentalStrategy: IShowUpgradeCardStrategy
    {
        private const int _twoDismissesIntervalHours = 24;
        private const int _threeDismissesIntervalHours = 72;
        private readonly IPremiumSettingsProvider _settingsProvider;
        private readonly Func<DateTime> _getCurrentDateTime;

        /// <summary>
        /// This strategy is designed to show a new upgrade card no more than 3 times a day.
        /// </summary>
        /// <param name="settingsProvider">Settings for storing dismiss states.</param>
        /// <param name="getCurrentDateTime">Date time that needs to be returned by method.
        /// You can set the date time you need for testing, because without it card can be shown only one time a day.</param>
        public ShowUpgradeCardExperimentalStrategy(IPremiumSettingsProvider settingsProvider,
            Func<DateTime> getCurrentDateTime = null)
        {
            _settingsProvider = settingsProvider;
            // The clock can be injected so tests can move time forward.
            _getCurrentDateTime = getCurrentDateTime ?? (() => DateTime.Now);
        }

        private int DismissCounter
        {
            get => _settingsProvider.UpgradeCardDismissCount;
            set => _settingsProvider.UpgradeCardDismissCount = value;
        }

        private DateTime LastDismissTime
        {
            get => _settingsProvider.UpgradeCardDismissLastTime;
            set => _settingsProvider.UpgradeCardDismissLastTime = value;
        }

        public bool ShouldShowUpgradeCard()
        {
            // A negative saved count is reset to 1 and the card is shown once. After that, the
            // 24-hour rule applies, counted from the saved dismiss time.
            if (DismissCounter < 0)
            {
                DismissCounter = 1;
                return true;
            }

            // Zero means no dismissal has been saved, so the card shows.
            if (DismissCounter == 0)
            {
                return true;
            }

            if (DismissCounter >= 1 && DismissCounter <= 2)
            {
                // The comparison is strict: a dismissal at 10:00 allows the card again only after
                // 10:00 the next day.
                return LastDismissTime.AddHours(_twoDismissesIntervalHours) < _getCurrentDateTime.Invoke();
            }

            if (DismissCounter == 3)
            {
                // After the third dismissal the gap is 72 hours.
                return LastDismissTime.AddHours(_threeDismissesIntervalHours) < _getCurrentDateTime.Invoke();
            }

            // Counts above 3 never show the card. DismissUpgradeCard keeps the count at 3 or
            // below.
            return false;
        }

        public void DismissUpgradeCard()
        {
            // Both values are written to settings, so the schedule survives restarts.
            DismissCounter++;
            LastDismissTime = _getCurrentDateTime.Invoke();

            // The fourth dismissal wraps the count to 1, restarting the 24/24/72-hour cycle. For
            // example, 3 becomes 4, then 1.
            if (DismissCounter >= 4)
            {
                DismissCounter = 1;
            }
        }
    }
}
