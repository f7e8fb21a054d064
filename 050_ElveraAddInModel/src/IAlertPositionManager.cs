using System;
using System.Collections.Generic;
using System.Reactive;

using NetOffice.WordApi;

using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Model
{
    internal interface IAlertPositionManager : IDisposable
    {
        /// <summary>
        /// Yields once per step so the caller can spread the position updates over several calls.
        /// </summary>
        IEnumerable<Unit> UpdateAlertTopsYield(int visibleRangeStart, int visibleRangeEnd);

        /// <summary>
        /// Updates the private Tops so that they reflect the latest positions of the
        /// Frames used for highlighting errors for the active document. This function
        /// Assumes that it is being called from the main thread and therefore
        /// does not have to worry about synchronization. Calling this function
        /// Causes any registered AlertPositionChanged observers to be notified.
        /// </summary>
        /// <param name="alert">Alert to update</param>
        /// <param name="window">Optional window, will be taken from alert if not specified</param>
        bool UpdateAlertTop(int visibleRangeStart, int visibleRangeEnd, XAlert alert, Window window = null);

        /// <summary>
        /// Causes any registered AlertPositionChanged observers to be notified.
        /// </summary>
        void OnAlertPositionChanged();

        /// <summary>
        /// Signals only that positions changed; no payload is attached.
        /// </summary>
        IObservable<Unit> AlertPositionChanged { get; }
        /// <summary>
        /// Publishes the alerts whose top values changed.
        /// </summary>
        IObservable<IEnumerable<IAlert>> AlertTopChanged { get; }

        void SetWdDontUseHTMLParagraphAutoSpacing(bool value);
    }
}
