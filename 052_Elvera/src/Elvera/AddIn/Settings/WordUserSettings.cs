/*
 * Supplies the Word defaults for the host-specific user settings and roots them at the \Word sub
 * key path, mirroring the Outlook settings except where noted below.
 */
using System.Collections.Generic;
using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.Api.Data;

namespace Elvera.AddIn.Settings
{
    using Domain = Elvera.Api.Data.Domain;

    /// <summary>
    /// User settings specific to What App is running
    /// </summary>
    public class WordUserSettings : HostSpecificUserSettings, IWordUserSettings
    {
        public WordUserSettings()
            : base(@"\Word")
        {
        }

        #region Defaults
        /// <summary>
        /// Same 11 OutcomeApp keys as Outlook, except that Word replaces Outlook: 8 start on, while
        /// Twitter and the two LinkedIn sub pages start off. The goals use the General domain
        /// rather than Mail.
        /// </summary>
        protected override RegistryCheckingSettings DefaultOutcomeSettings =>
            new RegistryCheckingSettings(
                new Dictionary<string, bool>
                {
                    {OutcomeApp.Word.ToString(), true},
                    {OutcomeApp.GoogleDocs.ToString(), true},
                    {OutcomeApp.SharepointOnline.ToString(), true},
                    {OutcomeApp.LinkedIn.ToString(), true},
                    {OutcomeApp.SalesForce.ToString(), true},
                    {OutcomeApp.ServiceNow.ToString(), true},
                    {OutcomeApp.JiraBoard.ToString(), true},
                    {OutcomeApp.YouTube.ToString(), true},
                    {OutcomeApp.Twitter.ToString(), false},
                    {OutcomeApp.LinkedIn_AboutProfile.ToString(), false},
                    {OutcomeApp.LinkedIn_AddCertification.ToString(), false}
                },
                Genre.General,
                new Goals(Audience.Knowledgeable, Formality.Neutral, Domain.General));

        /// <summary>
        /// SpellcheckingApp names are the keys: Word, GoogleDocs, SharepointOnline, LinkedIn and
        /// SalesForce start on, while Firefox and ServiceNow start off.
        /// </summary>
        protected override RegistryCheckingSettings DefaultSpellcheckingSettings =>
            new RegistryCheckingSettings(
                new Dictionary<string, bool>
                {
                    {SpellcheckingApp.Word.ToString(), true},
                    {SpellcheckingApp.GoogleDocs.ToString(), true},
                    {SpellcheckingApp.Firefox.ToString(), false},
                    {SpellcheckingApp.SharepointOnline.ToString(), true},
                    {SpellcheckingApp.LinkedIn.ToString(), true},
                    {SpellcheckingApp.SalesForce.ToString(), true},
                    {SpellcheckingApp.ServiceNow.ToString(), false}
                },
                Genre.General,
                new Goals(Audience.General, Formality.Neutral, Domain.General));

        /// <summary>
        /// Identical to Outlook: a 420 by 500 pane at left 100 and top 100, docked right.
        /// </summary>
        protected override UserTaskPaneSettings DefaultTaskPaneSettings => new UserTaskPaneSettings { TaskPaneDockPosition = TaskPaneDockPosition.Right, TaskPaneRect = new Rect(100, 100, 420, 500) };

        /// <summary>
        /// False, so unless a stored EnableElveraByDefault says otherwise, each construction leaves
        /// checking disabled in Word until the user turns it on.
        /// </summary>
        protected override bool DefaultEnableElveraByDefault => false;
        #endregion

    }
}
