using NetOffice.WordApi;

namespace Elvera.AddIn.Model
{
    internal interface IXUnderlinesMarker
    {
        /// <summary>
        /// Returns a range representing currently selected text in Word
        /// positioned from offset to offset as indexed by the
        /// UiStringsMarker.
        /// </summary>
        Range SelectedRange { get; set; }

        /// <summary>
        /// Runs one queued underline step, limited to the visible range bounds given.
        /// </summary>
        void DoNextUnderlineTask(int visibleRangeStart, int visibleRangeEnd);

        /// <summary>
        /// Highlights one alert; RemoveHighlight undoes it.
        /// </summary>
        void HighlightAlert(XAlert a);

        /// <summary>
        /// Marks an alert by underlining it with squiggly for the color and
        /// type of error specified in the alert. If an offset is not found
        /// within the current document the alert is removed from the alerts
        /// array in UiStrings.
        /// </summary>
        void MarkAlert(XAlert m, bool enqueueOnly = false);

        /// <summary>
        /// Restores document/selection highlight.
        /// </summary>
        void  RemoveHighlight();

        /// <summary>
        /// Restores formatting of all alerts in selection.
        /// </summary>
        void RestoreFormattingInSelection();

        void RestoreUserFormattingForAlert(XAlert m);

        /// <summary>
        /// Stops marking and puts back the user's own formatting; StartMarkAlerts resumes marking.
        /// </summary>
        void StopAndRestoreUserFormatting();

        void StartMarkAlerts();

        void ClearUndoHistory();
    }
}
