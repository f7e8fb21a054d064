/*
 * Declares a disposable contract for recomputing alert positions inside a visible range, given as
 * start and end ints, and for publishing position changes through Rx observables that carry Unit
 * or the affected multirange alerts.
 */
using System.Collections.Generic;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using NetOffice.WordApi;
using System;
using System.Reactive;

namespace Elvera.AddIn.Model.AlertPositionManager
{
    interface IAlertPositionManager : IDisposable
    {
        /// <summary>
        /// Elements carry no data; a caller enumerates the sequence to move the update along.
        /// </summary>
        IEnumerable<Unit> UpdateAlertTopsYield(int visibleRangeStart, int visibleRangeEnd);

        bool UpdateMultirangeAlertPos(int visibleRangeStart, int visibleRangeEnd,
    IMultirangeAlert multirangeAlert, Window window = null);

        void OnAlertPositionChanged();
        IObservable<Unit> AlertPositionChanged { get; }
        IObservable<IEnumerable<IMultirangeAlert>> MultirangeAlertTopChanged { get; }
        void SetWdDontUseHTMLParagraphAutoSpacing(bool value);
    }
}
