/*
 * Checker lifecycle states; NotStarted is zero, so a default value reads as not started.
 */
namespace Elvera.AddIn.Interfaces {
    public enum SpellcheckingModelState {
        NotStarted, Checking, Stopped, CheckFinished, Error, Closed, Disconnect,
        NotAnalyzed, NotChecked, Checked, Cleaned, Completed, Finished, Empty, Errored, Disposed, Offline,
        FirstCheckInProgress, SpellcheckingDisabled
    }
}
