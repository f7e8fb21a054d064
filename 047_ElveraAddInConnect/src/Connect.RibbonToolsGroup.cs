using System.Linq;
using Elvera.AddIn.UI.View.Ribbon;

namespace Elvera.AddIn.Connect
{
    public partial class Connect
    {
        /// <summary>
        /// The premium user's tools: Proofit (Word), the tone detector (where the user has it) and
        /// the muted alerts.
        /// </summary>
        private XmlRibbonGroup CreateXmlRibbonToolsGroup(XmlRibbonIdGenerator id, bool isMainOutlookWindow = false)
        {
            var forceHidden = isMainOutlookWindow && !connectedApp.IsOutlook2013OrLater();
            return new XmlRibbonGroup(
                id.NextId(),
                Properties.Resources.Ribbon_ToolsGroup_Label,
                new IXmlRibbonControl[]
                {
                    new XmlRibbonButton(
                        id.NextId(),
                        (_, r) => ProofitButtonClick(r),
                        UI.Properties.Resources.Ribbon_ProofitButton_Label,
                        getImage: (_, r) => GetProofitButtonImage(r, false),
                        getEnabled: (_, r) => GetChecksToggleButtonEnabled(r),
                        size: XmlRibbonButtonSize.Large,
                        screentip: UI.Properties.Resources.Ribbon_ProofitButton_Screentip,
                        showImage: true,
                        getVisible: (_, r) => IsWordConnected && GetProofitIsAvailable(r)),
                    new XmlRibbonButton(
                        id.NextId(),
                        (_, r) => ToneDetectorButtonClick(r),
                        Properties.Resources.Ribbon_ToneDetectorButton_Label,
                        getImage: (_, r) => GetToneDetectorButtonImage(r),
                        getEnabled: (_, r) => GetIsToneDetectorButtonEnabled(r),
                        size: XmlRibbonButtonSize.Large,
                        getSupertip: (_, r) => GetToneDetectorSupertip(r),
                        showImage: true,
                        getVisible: (_, r) => GetToneDetectorGroupVisible(r, forceHidden)),
                    new XmlRibbonButton(
                        id.NextId(),
                        (_, r) => MutedAlertsButtonClick(r),
                        UI.Properties.Resources.Ribbon_MutedAlertsButton_Label,
                        getImage: (_, r) => GetMutedAlertsButtonImage(r, false),
                        getEnabled: (_, r) => GetIsMutedAlertsButtonEnabled(r),
                        size: XmlRibbonButtonSize.Large,
                        getSupertip: (_, r) => GetMutedAlertsButtonPremiumSupertip(r),
                        showImage: true,
                        getVisible: (_, r) => GetIsMutedAlertsVisible())
                }.Where(x => x != null),
                (_, r) => GetPremiumChecksGroupVisible(r, forceHidden));
        }
    }
}
