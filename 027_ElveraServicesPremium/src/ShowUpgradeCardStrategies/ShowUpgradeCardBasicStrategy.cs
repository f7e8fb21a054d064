/*
 * Shows the upgrade card unless it was dismissed within the last three hours; the dismiss time is
 * held only in memory, so each new instance starts out showing.
 */
using System;

namespace Elvera.Services.Premium.ShowUpgradeCardStrategies
{
    /// <summary>
    /// Example:
    /// Session 1
    /// 15:00 show card
    /// 15:10 dismiss(saved = 15:10)
    /// 15:20 dismiss(saved = 15:10)
    /// 15:30 dismiss(saved = 15:10)
    /// 19:10 dismiss(saved = 19:10)
    /// </summary>
    internal class ShowUpgradeCardBasicStrategy: IShowUpgradeCardStrategy
    {
        private const int _dismissSleepHours = 3;
        private DateTime _lastDismissTime = DateTime.MinValue;

        public bool ShouldShowUpgradeCard()
        {
            // With no dismissal yet, MinValue plus three hours is long past, so the card shows.
            if (_lastDismissTime.AddHours(_dismissSleepHours) > DateTime.Now)
            {
                return false;
            }

            return true;
        }

        public void DismissUpgradeCard()
        {
            _lastDismissTime = DateTime.Now;
        }
    }
}
