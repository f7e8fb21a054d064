/*
 * Builds three ribbon groups as XmlRibbonGroup trees: a premium group of checks-outcome buttons, a
 * goals group with one button, and an update group with messages and an update button. Each
 * builder draws ids from the shared XmlRibbonIdGenerator in construction order, the group first
 * and then each control in turn, so reordering or inserting controls shifts the ids every later
 * control gets. Labels and screentips are resource strings fixed at build time. Images, enabled
 * state, visibility and clicks are callbacks on the ribbon argument r that delegate to other
 * Connect members whenever the ribbon queries them.
 */
using System.Linq;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.Checking;
using Elvera.AddIn.UI;
using Elvera.AddIn.UI.View.Ribbon;

namespace Elvera.AddIn.Connect {
   public partial class Connect {
      /// <summary>
      /// Every button here shares the GetChecksToggleButtonEnabled callback for its enabled state.
      /// Their tags carry the OutcomeFilter name as a string, and only the muted alerts and Proofit
      /// buttons carry no filter name.
      /// </summary>
      private XmlRibbonGroup CreateXmlRibbonFreemiumChecksOutcomePremiumGroup(XmlRibbonIdGenerator id, bool isMainOutlookWindow = false)
      {
         // Computed once, when the group is built, and captured by the visibility callback below.
         // The default isMainOutlookWindow of false always gives false here. A main Outlook window
         // where IsOutlook2013OrLater returns false gives true, which is passed to
         // GetFreemiumChecksGroupVisible on every visibility query.
         var forceHidden = isMainOutlookWindow && !connectedApp.IsOutlook2013OrLater();
         // The group id is taken before any control id, because C# evaluates the constructor
         // arguments left to right. Premium issues, muted alerts and plagiarism open their pop-up
         // through FreemiumWindowButtonClick with true. Engagement and delivery go through
         // FreemiumWindowOutcomeButtonClick instead. Plagiarism is shown only while
         // IsWordConnected is true. Proofit also needs GetProofitIsAvailable, which is called only
         // when Word is connected because && short-circuits.
         return new XmlRibbonGroup(
            id.NextId(),
            UI.Properties.Resources.Ribbon_PremiumGroup_Label,
            new IXmlRibbonControl[] {
               new XmlRibbonButton(
                  id.NextId(),
                  (_, r) =>
                     FreemiumWindowButtonClick(r, FreemiumPopUpWindowType.BannerPremiumIssues, true),
                  UI.Properties.Resources.Ribbon_CheckButtons_PremiumIssues,
                  getImage: (_, r) => GetChecksOutcomeFilterButtonImage(r, true),
                  getEnabled: (_, r) => GetChecksToggleButtonEnabled(r),
                  size: XmlRibbonButtonSize.Large,
                  screentip: UI.Properties.Resources.Ribbon_CheckButtons_PremiumIssuesScreentip,
                  tag: OutcomeFilter.Advanced.ToString(),
                  showImage: true
               ),
               new XmlRibbonButton(
                  id.NextId(),
                  (_, r) =>
                     FreemiumWindowOutcomeButtonClick(r, FreemiumPopUpWindowType.BannerEngagement),
                  ResourcesHelper.GetCheckingFilterDisplayName(OutcomeFilter.EngagementGroup),
                  getImage: (_, r) => GetChecksOutcomeFilterButtonImage(r, true),
                  getEnabled: (_, r) => GetChecksToggleButtonEnabled(r),
                  size: XmlRibbonButtonSize.Large,
                  screentip: UI.Resources.Properties.Resources.Ribbon_CheckButtons_EngagementScreentip,
                  tag: OutcomeFilter.EngagementGroup.ToString(),
                  showImage: true
               ),
               new XmlRibbonButton(
                  id.NextId(),
                  (_, r) =>
                     FreemiumWindowOutcomeButtonClick(r, FreemiumPopUpWindowType.BannerDelivery),
                  ResourcesHelper.GetCheckingFilterDisplayName(OutcomeFilter.DeliveryGroup),
                  getImage: (_, r) => GetChecksOutcomeFilterButtonImage(r, true),
                  getEnabled: (_, r) => GetChecksToggleButtonEnabled(r),
                  size: XmlRibbonButtonSize.Large,
                  screentip: UI.Resources.Properties.Resources.Ribbon_CheckButtons_DeliveryScreentip,
                  tag: OutcomeFilter.DeliveryGroup.ToString(),
                  showImage: true
               ),
               new XmlRibbonButton(
                  id.NextId(),
                  (_, r) =>
                     FreemiumWindowButtonClick(r, FreemiumPopUpWindowType.MutedAlerts, true),
                  UI.Properties.Resources.Ribbon_MutedAlertsButton_Label,
                  getImage: (_, r) => GetMutedAlertsButtonImage(r, true),
                  getEnabled: (_, r) => GetChecksToggleButtonEnabled(r),
                  size: XmlRibbonButtonSize.Large,
                  screentip: UI.Properties.Resources.Ribbon_MutedAlertsButton_Screentip_Freemium,
                  tag: null,
                  showImage: true,
                  getVisible: (_, r) => GetIsMutedAlertsVisible()
               ),
               new XmlRibbonButton(
                  id.NextId(),
                  (_, r) =>
                     FreemiumWindowButtonClick(r, FreemiumPopUpWindowType.BannerPlagiarism, true),
                  ResourcesHelper.GetCheckingFilterDisplayName(OutcomeFilter.Plagiarism),
                  getImage: (_, r) => GetChecksOutcomeFilterButtonImage(r, true),
                  getEnabled: (_, r) => GetChecksToggleButtonEnabled(r),
                  size: XmlRibbonButtonSize.Large,
                  screentip: UI.Properties.Resources.Ribbon_CheckButtons_PlagiarismScreentip,
                  tag: OutcomeFilter.Plagiarism.ToString(),
                  showImage: true,
                  getVisible: (_, __) => IsWordConnected
               ),
               new XmlRibbonButton(
                  id.NextId(),
                  (_, r) => ProofitButtonClick(r),
                  UI.Properties.Resources.Ribbon_ProofitButton_Label,
                  getImage: (_, r) => GetProofitButtonImage(r, false),
                  getEnabled: (_, r) => GetChecksToggleButtonEnabled(r),
                  size: XmlRibbonButtonSize.Large,
                  screentip: UI.Properties.Resources.Ribbon_ProofitButton_Screentip,
                  showImage: true,
                  getVisible: (_, r) => IsWordConnected && GetProofitIsAvailable(r))
            }.Where(x => x != null),
            (_, r) => GetFreemiumChecksGroupVisible(r, forceHidden));
      }

      /// <summary>
      /// isMainOutlookWindow defaults to false, so callers that omit it never force the goals group
      /// hidden.
      /// </summary>
      private XmlRibbonGroup CreateXmlRibbonGoalsGroup(
         XmlRibbonIdGenerator id, bool isMainOutlookWindow = false)
      {
         // Unlike the premium group, the hide condition is evaluated inside the visibility lambda.
         // connectedApp.IsOutlook2013OrLater is therefore called again each time the ribbon asks
         // for visibility, rather than once at build time.
         return new XmlRibbonGroup(
            id.NextId(),
            UI.Properties.Resources.Ribbon_GoalsGroup_Label,
            new IXmlRibbonControl[] {
               new XmlRibbonButton(
                  id.NextId(),
                  (_, r) =>
                     GoalsButtonClick(r),
                  UI.Properties.Resources.Ribbon_GoalsButton_Label,
                  getImage: (_, r) => GetOpenGoalsButtonImage(r),
                  getEnabled: (_, r) => GetChecksToggleButtonEnabled(r),
                  size: XmlRibbonButtonSize.Large,
                  screentip: UI.Properties.Resources.Ribbon_GoalsButton_Screentip,
                  showImage: true
               )
            },
            (_, r) =>
               GetGoalsGroupVisible(r, isMainOutlookWindow && !connectedApp.IsOutlook2013OrLater()));
      }

      /// <summary>
      /// The group offers no enabled callback, so only GetUpdateGroupVisible decides whether the
      /// whole group appears.
      /// </summary>
      private XmlRibbonGroup CreateXmlRibbonUpdateGroup(XmlRibbonIdGenerator id)
      {
         // The three message labels and the separator each consume an id in order, so the button
         // gets the sixth id drawn after the group's. The button names a built-in Office image
         // through imageMso instead of a getImage callback, so its picture never changes at run
         // time.
         return new XmlRibbonGroup(
            id.NextId(),
            UI.Properties.Resources.Ribbon_Update_GroupLabel,
            new IXmlRibbonControl[] {
               new XmlRibbonLabelControl(id.NextId(), UI.Properties.Resources.Ribbon_Update_Message1),
               new XmlRibbonLabelControl(id.NextId(), UI.Properties.Resources.Ribbon_Update_Message2),
               new XmlRibbonLabelControl(id.NextId(), UI.Properties.Resources.Ribbon_Update_Message3),
               new XmlRibbonSeparator(id.NextId()),
               new XmlRibbonButton(
                  id.NextId(),
                  (_, r) =>
                     UpdateButtonClick(r),
                  UI.Properties.Resources.Ribbon_Update_ButtonLabel, 
				  imageMso: "AcceptInvitation",
                  size: XmlRibbonButtonSize.Large,
                  showLabel: true)
            },
            (_, r) =>
               GetUpdateGroupVisible(r));
      }

   }
}
