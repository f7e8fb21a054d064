using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces.MultiRangeAlerts
{
    /// <summary>
    /// Interface defines the contract for multirange alerts.
    /// Provides:
    /// - collections with highlights and replacements, which were located in the text;
    /// - helpers to collect all parts of the alerts;
    /// - helper to compare the alert with another one to keep alert`s state when moving to empty document and back;
    /// </summary>
    public interface IMultirangeAlert : IAlertUnderline
    {
        long LocalId { get; }
        
        /// <summary>
        /// Alert text, which is represented by the ranges.
        /// It's used to store cache of the text.
        /// </summary>
        string HighlightText { get; }
        
        /// <summary>
        /// Alert context with signmarks for the ranges.
        /// </summary>
        IAlertRange Context { get; }

        /// <summary>
        /// Collection of all possible alternatives for the location.
        /// There is no main alternative defined.
        /// </summary>
        IReadOnlyList<IAlternative> Alternatives { get; }

        /// <summary>
        /// Highlights are IAlertRange too, so each carries both local and global positions.
        /// </summary>
        IReadOnlyList<IHighlight> Highlights { get; }

        /// <summary>
        /// Typed as IAlert, not IMultirangeAlert, and has no setter here; ISubAlert replaces it
        /// through UpdateParentAlert.
        /// </summary>
        IAlert ParentAlert { get; }

        /// <summary>
        /// Returns all ranges of the multirange alert
        /// </summary>
        IReadOnlyList<IAlertRange> GetAllAlertRanges();

        IReadOnlyList<IMultirangeAlert> GetAllMultirangeAlerts();
        

        /// <summary>
        /// Compares context texts of the multirange alerts to define whether they are similar.
        /// </summary>
        /// <param name="multirangeAlert">Alert to compare with.</param>
        /// <returns>True when alerts are similar; otherwise - false.</returns>
        bool SimilarTo(IMultirangeAlert multirangeAlert);

        void FixExpendedToLeftRanges();
    }

    /// <summary>
    /// A sub alert is itself a multirange alert, so it has its own highlights, alternatives and
    /// context.
    /// </summary>
    public interface ISubAlert: IMultirangeAlert
    {
        /// <summary>
        /// Alert category label
        /// </summary>
        string Label { get; }

        void UpdateParentAlert(IAlert newParentAlert);
    }
}
