/*
 * Extends the alert and focusing-alert contracts with the changes a document checker makes to its
 * alerts. These cover deleting by id, updating, committing, muting by category or by alert,
 * ignoring, and adding to the dictionary, each of the last three with an undo. Filtering by
 * checking settings and adding or deleting single and multirange alerts complete the contract.
 */
using System;
using Elvera.Api.Data;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Interfaces.SortedAlertCollections;
using LanguageExt;
using Elvera.Batteries;
using System.Collections.Generic;

namespace Elvera.AddIn.Model
{
    public interface IDocCheckerAlerts : IAlerts, IDocCheckerFocusingAlerts, IDisposable
    {
        bool ContainPlagiarismAlerts();
        /// <summary>
        /// Takes the ids of removed alerts and returns XAlert objects as an enumerable.
        /// </summary>
        IEnumerable<XAlert> DeleteAlerts(string[] removedAlertsIds);
        void UpdateAlert(AlertChanges alertChanges);
        (IList<IMultirangeAlert> deletedMistakes, IList<IMultirangeAlert> addedMistakes, IList<IMultirangeAlert> updatedMistakes) UpdateAlert(IAlert originalAlert, IAlert updateAlert);
        void CommitLastAction();
        /// <summary>
        /// exceptAlert is optional and defaults to null.
        /// </summary>
        void MutingCategory(bool mute, string muteCategory, IAlert exceptAlert = null);
        void Mute(XAlert alert);
        /// <summary>
        /// Unlike UndoIgnore, unmuting requires an explicit sub-alert argument.
        /// </summary>
        void UnMute(XAlert alert, ISubAlert subAlert);
        void Ignore(XAlert m);
        /// <summary>
        /// subAlert defaults to null, so callers may undo an ignore with the alert alone.
        /// </summary>
        void UndoIgnore(XAlert m, ISubAlert subAlert = null);
        /// <summary>
        /// onCommit is an Action that receives an XAlert.
        /// </summary>
        void AddToDictionary(XAlert alert, Action<XAlert> onCommit);
        void UndoAddToDictionary(XAlert alert);
        void SetFilter(ICheckingSettings newSettings);
        void AddMultirangeAlert(IMultirangeAlert ma);
        void Add(XAlert alert);
        void DeleteMultirangeAlert(IMultirangeAlert alert);
    }
}
