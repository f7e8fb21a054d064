/*
 * Builds the ribbon group for premium check results: an all-issues toggle, five outcome-filter
 * toggles (correctness, clarity, engagement, delivery, style guide) and a muted-alerts button.
 * Each control gets its click action, image, enabled, pressed and, for some, visibility from
 * lambdas that call back into other Connect methods, so these values are re-read whenever the
 * ribbon queries them rather than fixed here. The five filter toggles share the same click, image,
 * enabled and pressed handlers and differ only in label, screentip and the OutcomeFilter name
 * passed as their final argument. The group's own visibility goes through
 * GetPremiumChecksGroupVisible along with a flag computed once from the host window and Outlook
 * version.
 */
using Extensibility;
using LanguageExt;
using Elvera.AddIn.Model;
using Elvera.AddIn.Model.Checking;
using Elvera.AddIn.Settings;
using Elvera.AddIn.UI;
using Elvera.AddIn.UI.View.Ribbon;
using Elvera.AddIn.UI.View.Sidebar;
using Elvera.Multitasking;
using NetOffice;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;
using System.Linq;
using System.Media;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Windows;

namespace Elvera.AddIn.Connect
{
    public partial class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer, IDocumentEventsHandler
    {
        /// <summary>
        /// Builds the group from the shared id generator, so every NextId call here uses up one id
        /// and moves the generator on. C# evaluates arguments left to right, so the group takes the
        /// first id and then each control takes the next id in array order. Reordering the controls
        /// or adding one changes the ids of every later control, and of anything built from the
        /// same generator afterwards. isMainOutlookWindow defaults to false, so callers outside the
        /// main Outlook window leave the group's visibility to GetPremiumChecksGroupVisible alone.
        /// </summary>
        private XmlRibbonGroup CreateXmlRibbonPremiumChecksOutcomeFilterGroup(
            XmlRibbonIdGenerator id,
            bool isMainOutlookWindow = false) 
        {
            // forceHidden is true only when both conditions hold: the group is built for the main
            // Outlook window and the connected application is not Outlook 2013 or later. For
            // example, a call with isMainOutlookWindow true against an older Outlook gives true,
            // while a call from Word, using the default false, gives false whatever the version.
            // The value is computed once here and captured by the visibility lambda at the end of
            // the method. Later ribbon refreshes therefore reuse it and do not check the version
            // again.
            var forceHidden = isMainOutlookWindow && !connectedApp.IsOutlook2013OrLater();
            // Toggle clicks receive the control and its new state. The all-issues button instead
            // calls AllIssuesOutcomeButtonClick with the fixed arguments true and false. Each
            // filter toggle calls OutcomeChecksFilterButtonClick with the state and false. The
            // style guide toggle is the only toggle with a visibility callback,
            // GetIsStyleGuideAlertsVisible; the others pass null there. The muted-alerts entry is
            // a plain button, not a toggle. It has its own enabled, supertip and visibility
            // callbacks, and it names showLabel and showImage as true. The array goes through
            // Filter to drop null entries before ToArray, and the last argument sets the group's
            // visibility callback.
            return new XmlRibbonGroup(
                id.NextId(),
                UI.Properties.Resources.Ribbon_ChecksGroup_Label,
                new IXmlRibbonControl[]
                    {
                        // all issues
                        new XmlRibbonToggleButton(
                            id.NextId(),

                            // actions
                            (_, r, st) => this.AllIssuesOutcomeButtonClick(r, true, false),

                            // labels
                            UI.Resources.Properties.Resources.Outcome_AllIssues_DisplayName,
                            null,
                            null,

                            // images
                            (_, r) => this.GetAllIssuesOutcomeButtonImage(r),

                            // states
                            (_, r) => this.GetChecksToggleButtonEnabled(r),
                            null,
                            (_, r) => this.GetAllIssuesOutcomeButtonPressed(r),

                            // presentation
                            XmlRibbonButtonSize.Normal,
                            null,
                            null,
                            null,
                            UI.Resources.Properties.Resources.Ribbon_CheckButtons_AllIssues_Screentip),
                        // correctness filter
                        new XmlRibbonToggleButton(
                            id.NextId(),

                            // actions
                            (_, r, st) => this.OutcomeChecksFilterButtonClick(r, st, false),

                            // labels
                            ResourcesHelper.GetCheckingFilterDisplayName(OutcomeFilter.CorrectnessGroup),
                            null,
                            null,

                            // images
                            (_, r) => this.GetChecksOutcomeFilterButtonImage(r),

                            // states
                            (_, r) => this.GetChecksToggleButtonEnabled(r),
                            null,
                            (_, r) => this.GetOutcomeChecksButtonPressed(r),

                            // presentation
                            XmlRibbonButtonSize.Normal,
                            null,
                            null,
                            null,
                            UI.Resources.Properties.Resources.Ribbon_CheckButtons_CorrectnessScreentip,
                            null,
                            OutcomeFilter.CorrectnessGroup.ToString()),
                        // clarity filter
                        new XmlRibbonToggleButton(
                            id.NextId(),

                            // actions
                            (_, r, st) => this.OutcomeChecksFilterButtonClick(r, st, false),

                            // labels
                            ResourcesHelper.GetCheckingFilterDisplayName(OutcomeFilter.ClarityGroup),
                            null,
                            null,

                            // images
                            (_, r) => this.GetChecksOutcomeFilterButtonImage(r),

                            // states
                            (_, r) => this.GetChecksToggleButtonEnabled(r),
                            null,
                            (_, r) => this.GetOutcomeChecksButtonPressed(r),

                            // presentation
                            XmlRibbonButtonSize.Normal,
                            null,
                            null,
                            null,
                            UI.Resources.Properties.Resources.Ribbon_CheckButtons_ClarityScreentip,
                            null,
                            OutcomeFilter.ClarityGroup.ToString()),
                        // engagement filter
                        new XmlRibbonToggleButton(
                            id.NextId(),

                            // actions
                            (_, r, st) => this.OutcomeChecksFilterButtonClick(r, st, false),

                            // labels
                            ResourcesHelper.GetCheckingFilterDisplayName(OutcomeFilter.EngagementGroup),
                            null,
                            null,

                            // images
                            (_, r) => this.GetChecksOutcomeFilterButtonImage(r),

                            // states
                            (_, r) => this.GetChecksToggleButtonEnabled(r),
                            null,
                            (_, r) => this.GetOutcomeChecksButtonPressed(r),

                            // presentation
                            XmlRibbonButtonSize.Normal,
                            null,
                            null,
                            null,
                            UI.Resources.Properties.Resources.Ribbon_CheckButtons_EngagementScreentip,
                            null,
                            OutcomeFilter.EngagementGroup.ToString()),
                        // delivery filter
                        new XmlRibbonToggleButton(
                            id.NextId(),

                            // actions
                            (_, r, st) => this.OutcomeChecksFilterButtonClick(r, st, false),

                            // labels
                            ResourcesHelper.GetCheckingFilterDisplayName(OutcomeFilter.DeliveryGroup),
                            null,
                            null,

                            // images
                            (_, r) => this.GetChecksOutcomeFilterButtonImage(r),

                            // states
                            (_, r) => this.GetChecksToggleButtonEnabled(r),
                            null,
                            (_, r) => this.GetOutcomeChecksButtonPressed(r),

                            // presentation
                            XmlRibbonButtonSize.Normal,
                            null,
                            null,
                            null,
                            UI.Resources.Properties.Resources.Ribbon_CheckButtons_DeliveryScreentip,
                            null,
                            OutcomeFilter.DeliveryGroup.ToString()),
                        new XmlRibbonToggleButton(
                            id.NextId(),

                            // actions
                            (_, r, st) => this.OutcomeChecksFilterButtonClick(r, st, false),

                            // labels
                            ResourcesHelper.GetCheckingFilterDisplayName(OutcomeFilter.StyleGuideGroup),
                            null,
                            null,

                            // images
                            (_, r) => this.GetChecksOutcomeFilterButtonImage(r),

                            // states
                            (_, r) => this.GetChecksToggleButtonEnabled(r),
                            (_, r) => this.GetIsStyleGuideAlertsVisible(),
                            (_, r) => this.GetOutcomeChecksButtonPressed(r),

                            // presentation
                            XmlRibbonButtonSize.Normal,
                            null,
                            null,
                            null,
                            UI.Resources.Properties.Resources.Ribbon_CheckButtons_StyleGuideScreentip,
                            null,
                            OutcomeFilter.StyleGuideGroup.ToString()),
                        // muted alerts
                        new XmlRibbonButton(
                            id.NextId(),

                            // actions
                            (_, r) => this.MutedAlertsButtonClick(r),

                            // labels
                            UI.Properties.Resources.Ribbon_MutedAlertsButton_Label,
                            null,
                            null,

                            // images
                            (_, r) => this.GetMutedAlertsButtonImage(r),

                            // states
                            (_, r) => this.GetIsMutedAlertsButtonEnabled(r),

                            // presentation
                            XmlRibbonButtonSize.Normal,
                            showLabel: true,
                            null,
                            (_, r) => this.GetMutedAlertsButtonPremiumSupertip(r),
                            null,
                            showImage: true,
                            null,
                            null,
                            null,
                            (_, r) => this.GetIsMutedAlertsVisible())
                    }
                       .Filter(x => x != null).ToArray(),
                (_, r) => this.GetPremiumChecksGroupVisible(r, forceHidden));
        }
    }
}
