/*
 * Builds two ribbon groups for the checking features, each drawing its IDs from the shared
 * generator: the group ID first, then one per control in listed order. The first group holds one
 * large button that opens the style-guide upgrade window, and the second holds three toggle
 * buttons for all issues and the correctness and clarity outcome filters. Both groups compute a
 * forceHidden flag once at build time and capture it in their visibility callback, so that flag
 * stays fixed for the life of the built group.
 */
using System.Linq;
using Extensibility;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.Checking;
using Elvera.AddIn.UI.View.Ribbon;
using NetOffice.OfficeApi;

namespace Elvera.AddIn.Connect
{
    public partial class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer, IDocumentEventsHandler
    {
        private XmlRibbonGroup CreateXmlRibbonPremiumChecksStyleGuideGroup(XmlRibbonIdGenerator id, bool isMainOutlookWindow = false)
        {
            // True only when building for the main Outlook window in a host that is not Outlook
            // 2013 or later. In that case the group stays hidden whatever the upgrade-hook check
            // returns.
            var forceHidden = isMainOutlookWindow && !this.connectedApp.IsOutlook2013OrLater();

            var group = id.NextId();
            var groupLabel = Elvera.AddIn.UI.Properties.Resources.Ribbon_BusinessGroup_Label;

            var controls = new IXmlRibbonControl[] {

                new XmlRibbonButton(
                    id.NextId(),
                    (_, r) => FreemiumWindowOutcomeButtonClick(r, FreemiumPopUpWindowType.StyleGuideUpgradeHookWindow),
                    UI.ResourcesHelper.GetCheckingFilterDisplayName(Model.Checking.OutcomeFilter.StyleGuideGroup),
                    getImage: (_, r) => this.GetChecksOutcomeFilterButtonImage(r, true),
                    getEnabled: (_, r) => this.GetChecksToggleButtonEnabled(r),
                    tag: OutcomeFilter.StyleGuideGroup.ToString(),
                    screentip: Elvera.AddIn.UI.Resources.Properties.Resources.Ribbon_CheckButtons_StyleGuideScreentip,
                    size: XmlRibbonButtonSize.Large,
                    showLabel: true),

            };

            return new XmlRibbonGroup(
                group,
                groupLabel,
                controls,
                (_, r) => !forceHidden && this.GetIsStyleGuideUpgradeHookVisible());
        }
        
        private XmlRibbonGroup CreateXmlRibbonFreemiumChecksOutcomeFilterGroup(XmlRibbonIdGenerator id, bool isMainOutlookWindow = false)
        {
            var forceHidden = isMainOutlookWindow && !this.connectedApp.IsOutlook2013OrLater();

            var group = id.NextId();
            var groupLabel = Elvera.AddIn.UI.Properties.Resources.Ribbon_CriticalIssuesGroup_Label;

            var controls = new IXmlRibbonControl[] {

                new XmlRibbonToggleButton(
                    id.NextId(),
                    (_, r, st) => this.AllIssuesOutcomeButtonClick(r, true, true), 
                    Elvera.AddIn.UI.Resources.Properties.Resources.Outcome_AllIssues_DisplayName,
                    getImage: (_, r) => this.GetAllIssuesOutcomeButtonImage(r), 
                    getEnabled: (_, r) => this.GetChecksToggleButtonEnabled(r), 
                    getPressed: (_, r) => this.GetAllIssuesOutcomeButtonPressed(r),
                    size: XmlRibbonButtonSize.Large,
                    supertip: Elvera.AddIn.UI.Resources.Properties.Resources.Ribbon_CheckButtons_AllIssues_Screentip),
                    
                new XmlRibbonToggleButton(
                    id.NextId(),
                    (_, r, st) => this.OutcomeChecksFilterButtonClick(r, st, true), 
                    UI.ResourcesHelper.GetCheckingFilterDisplayName(Model.Checking.OutcomeFilter.CorrectnessGroup), 
                    getImage: (_, r) => this.GetChecksOutcomeFilterButtonImage(r, false), 
                    getEnabled: (_, r) => this.GetChecksToggleButtonEnabled(r), 
                    getPressed: (_, r) => this.GetOutcomeChecksButtonPressed(r),
                    tag: OutcomeFilter.CorrectnessGroup.ToString(),
                    size: XmlRibbonButtonSize.Large,
                    showLabel: true,
                    supertip: Elvera.AddIn.UI.Resources.Properties.Resources.Ribbon_CheckButtons_CorrectnessScreentip),

                new XmlRibbonToggleButton(
                    id.NextId(),
                    (_, r, st) => this.OutcomeChecksFilterButtonClick(r, st, true), 
                    UI.ResourcesHelper.GetCheckingFilterDisplayName(Model.Checking.OutcomeFilter.ClarityGroup), 
                    getImage: (_, r) => this.GetChecksOutcomeFilterButtonImage(r, false), 
                    getEnabled: (_, r) => this.GetChecksToggleButtonEnabled(r), 
                    getPressed: (_, r) => this.GetOutcomeChecksButtonPressed(r),
                    tag: OutcomeFilter.ClarityGroup.ToString(),
                    size: XmlRibbonButtonSize.Large,
                    supertip: Elvera.AddIn.UI.Resources.Properties.Resources.Ribbon_CheckButtons_ClarityScreentip),

            };

            // Null entries are dropped before the group is built. Unlike the style-guide group,
            // forceHidden is passed to GetFreemiumChecksGroupVisible along with the control rather
            // than combined here.
            return new XmlRibbonGroup(group, groupLabel, controls.Where(x => x != null), (_, r) => GetFreemiumChecksGroupVisible(r, forceHidden));
        }
    }
}
