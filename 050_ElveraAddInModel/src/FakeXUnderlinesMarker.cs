using System;
using NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    /// <summary>
    /// XUnderlines marker that does nothing for sidebar host.
    /// </summary>
    class FakeXUnderlinesMarker : IXUnderlinesMarker
    {
        #region IXUnderlinesMarker
        /// <summary>
        /// Not supported for FakeXUnderlinesMarker.
        /// </summary>
        public Range SelectedRange
        {
            // Callers must handle a null range here, because the sidebar host has no document text
            // to select.
            get { return null; }
            // Assignments are discarded, so a value that was set is never returned by the getter.
            set {}
        }

        /// <summary>
        /// See <see cref="IXUnderlinesMarker.DoNextUnderlineTask"/>.
        /// </summary>
        public void DoNextUnderlineTask(int visibleRangeStart, int visibleRangeEnd)
        {
        }

        /// <summary>
        /// See <see cref="IXUnderlinesMarker.HighlightAlert"/>.
        /// </summary>
        public void HighlightAlert(XAlert a)
        {
        }

        /// <summary>
        /// See <see cref="IXUnderlinesMarker.MarkAlert"/>.
        /// </summary>
        public void MarkAlert(XAlert m, bool enqueueOnly = false)
        {
        }

        /// <summary>
        /// See <see cref="IXUnderlinesMarker.RemoveHighlight"/>.
        /// </summary>
        public void RemoveHighlight()
        {
        }

        /// <summary>
        /// See <see cref="IXUnderlinesMarker.RestoreFormattingInSelection"/>.
        /// </summary>
        public void RestoreFormattingInSelection()
        {
        }

        /// <summary>
        /// See <see cref="IXUnderlinesMarker.RestoreUserFormattingForAlert"/>.
        /// </summary>
        public void RestoreUserFormattingForAlert(XAlert m)
        {
        }

        /// <summary>
        /// See <see cref="IXUnderlinesMarker.StartMarkAlerts"/>.
        /// </summary>
        public void StartMarkAlerts()
        {
        }

        /// <summary>
        /// See <see cref="IXUnderlinesMarker.StopAndRestoreUserFormatting"/>.
        /// </summary>
        public void StopAndRestoreUserFormatting()
        {
        }

        /// <summary>
        /// See <see cref="IXUnderlinesMarker.ClearUndoHistory"/>.
        /// </summary>
        public void ClearUndoHistory()
        {
        }
        #endregion
    }
}
