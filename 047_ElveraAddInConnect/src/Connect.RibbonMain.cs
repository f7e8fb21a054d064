/*
 * Builds the add-in's ribbon as a tree of group, button, label and separator objects whose labels,
 * images, enabled and visible states are supplied as callbacks into other members of Connect.
 * CreateXmlRibbonMain is the entry point: it asks each group factory for its group and places the
 * groups on the add-in's own tab. For Word or Outlook hosts it adds a built-in tab carrying the
 * enable and starting-state groups. Every factory draws its ids from the same
 * XmlRibbonIdGenerator, so the ids each control receives depend on the order in which the
 * factories are called.
 */
using System.Linq;
using Extensibility;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Properties;
using Elvera.AddIn.UI.View.Ribbon;
using NetOffice.OfficeApi;

namespace Elvera.AddIn.Connect
{
    public partial class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer, IDocumentEventsHandler
    {
        #region private members

        #region ribbon

        /// <summary>
        /// Both buttons and the group take fresh ids in declaration order. The tour button's
        /// getVisible always returns false, so only the support button can appear. The group reuses
        /// GetSettingsGroupVisible, so it shows and hides together with the settings group. Each
        /// callback discards its first argument and forwards the second to the handler.
        /// </summary>
        private XmlRibbonGroup CreateXmlRibbonViewTourGroup(XmlRibbonIdGenerator id) => new XmlRibbonGroup(id.NextId(),
            label: Resources.Ribbon_ViewTourGroup_Label1,
            controls: new IXmlRibbonControl[]
            {
                new XmlRibbonButton(id.NextId(),
                    (_, r) => SupportButtonClick(r),
                    label: Resources.Ribbon_SupportButton_Label,
                    getImage: (_, r) => GetOpenSupportButtonImage(r),
                    size: XmlRibbonButtonSize.Large,
                    screentip: Resources.Ribbon_SupportButton_Screentip),
                new XmlRibbonButton(id.NextId(),
                    (_, r) => ViewTourButtonClick(r),
                    label: Resources.Ribbon_ViewTourButton_Label,
                    getImage: (_, r) => GetViewTourButtonImage(r),
                    size: XmlRibbonButtonSize.Large,
                    screentip: Resources.Ribbon_ViewTourButton_Screentip,
                    getVisible: (_, __) => false)
            },
            getVisible: (_, r) => GetSettingsGroupVisible(r));


        /// <summary>
        /// The log-in/log-out button has no fixed label. Its label, image, enabled state and
        /// supertip all come from callbacks, so one button can show either action depending on what
        /// those handlers return. The settings button's enabled state is also callback-driven,
        /// while the about button is always enabled.
        /// </summary>
        private XmlRibbonGroup CreateXmlRibbonSettingsGroup(XmlRibbonIdGenerator id) => new XmlRibbonGroup(id.NextId(),
            label: Resources.Ribbon_SettingsGroup_Label,
            controls: new IXmlRibbonControl[]
            {
                new XmlRibbonButton(id.NextId(),
                    (_, r) => SettingsLogInLogOutButtonClick(r),
                    label: null,
                    getLabel: (_, r) => GetSettingsLogInLogOutButtonLabel(r),
                    getImage: (_, r) => GetLogInButtonImage(r),
                    getEnabled: (_, r) => GetSettingsLogInLogOutButtonEnabled(r),
                    size: XmlRibbonButtonSize.Normal,
                    getSupertip: (_, r) => GetSettingsLogInLogOutButtonScreentip(r)),
                new XmlRibbonButton(id.NextId(),
                    (_, r) => SettingsButtonClick(r),
                    label: Resources.Ribbon_SettingsButton_Label,
                    getImage: (_, r) => GetSettingsButtonImage(r),
                    getEnabled: (_, r) => GetSettingsButtonEnabled(r),
                    size: XmlRibbonButtonSize.Normal,
                    screentip: Resources.Ribbon_SettingsButton_Screentip),
                new XmlRibbonButton(id.NextId(),
                    (_, r) => SettingsAboutButtonClick(r),
                    label: Resources.Ribbon_AboutButton_Label,
                    getImage: (_, r) => GetAboutButtonImage(r),
                    size: XmlRibbonButtonSize.Normal,
                    screentip: Resources.Ribbon_AboutButton_Screentip),
            },
            getVisible: (_, r) => GetSettingsGroupVisible(r));

        /// <summary>
        /// Assembles the complete ribbon from the shared id generator and the application info
        /// passed in. The command list is keyed off the connectedApp field rather than the
        /// parameter.
        /// </summary>
        private XmlRibbon CreateXmlRibbonMain(XmlRibbonIdGenerator id, IOfficeApplicationInfo connectedApp)
        {
            // These groups are created before the tab literal, so they take their ids ahead of the
            // starting-state and enable groups created inline below. Their creation order is not
            // their display order on the tab.
            var settingsGroup = this.CreateXmlRibbonSettingsGroup(id);
            var viewTourGroup = this.CreateXmlRibbonViewTourGroup(id);
            var errorGroup = CreateXmlRibbonErrorGroup(id);
            var updateGroup = this.CreateXmlRibbonUpdateGroup(id);
            var goalsGroup = this.CreateXmlRibbonGoalsGroup(id);
            var premiumChecksOutcomeFilterGroup = this.CreateXmlRibbonPremiumChecksOutcomeFilterGroup(id);
            var freemiumChecksOutcomeFilterGroup = this.CreateXmlRibbonFreemiumChecksOutcomeFilterGroup(id);
            var freemiumChecksOutcomePremiumGroup = this.CreateXmlRibbonFreemiumChecksOutcomePremiumGroup(id);
            var premiumChecksStyleGuideGroup = this.CreateXmlRibbonPremiumChecksStyleGuideGroup(id);
            var toolsGroup = this.CreateXmlRibbonToolsGroup(id);

            // Host tabs are added only when connectedApp reports Word or Outlook, and the property
            // pattern also rejects a null connectedApp. Where drops the null entries. When the
            // connectedApp field reports Outlook, no command list is passed. Otherwise the
            // built-in ReviewTrackChanges toggle is routed to TrackChangesRibbonCommand with the
            // control and toggle-state arguments.
            return new XmlRibbon(
                new[]
                {
                    new XmlRibbonTab(ElveraRibbonTabId,
                        groups: new[]
                        {
                            updateGroup,
                            this.CreateStartingStateButtonGroup(id, Resources.Ribbon_HomeTab_ElveraEnableGroupLabel),
                            this.CreateEnableButtonGroup(id, label: Resources.Ribbon_HomeTab_ElveraEnableGroupLabel, keyTip: "E"),
                            goalsGroup,
                            premiumChecksOutcomeFilterGroup,
                            freemiumChecksOutcomeFilterGroup,
                            toolsGroup,
                            freemiumChecksOutcomePremiumGroup,
                            premiumChecksStyleGuideGroup,
                            settingsGroup,
                            viewTourGroup,
                            errorGroup,
                        },
                        keyTip: "G",
                        getLabel: (x, rc) => GetElveraTabLabel(rc)
                    ),
                    connectedApp is {IsWord: true} ? this.CreateXmlRibbonTabHome(id, "TabHome") : null,
                    connectedApp is {IsOutlook: true} ? this.CreateXmlRibbonTabHome(id, "TabNewMailMessage") : null,
                }.Where(x => x != null),
                (this.connectedApp.IsOutlook) ? null : new XmlRibbonCommand[]
                {
                    new XmlRibbonCommand("ReviewTrackChanges", onCommandToggleAction: (_, r, st) => TrackChangesRibbonCommand(r, st)),
                }
                );
        }

        /// <summary>
        /// Error group: a label whose text comes from GetErrorTitleLabel, a separator, and a large
        /// details button that uses the built-in FilePermissionView image and has no screentip.
        /// Visibility of the whole group is decided by GetErrorGroupVisible.
        /// </summary>
        private XmlRibbonGroup CreateXmlRibbonErrorGroup(XmlRibbonIdGenerator id) => new XmlRibbonGroup(id.NextId(),
            label: Resources.Ribbon_ErrorGroup_Label,
            controls: new IXmlRibbonControl[]
            {
                new XmlRibbonLabelControl(id.NextId(), getLabel:  (_, r) =>GetErrorTitleLabel(r)),
                new XmlRibbonSeparator(id.NextId()),
                new XmlRibbonButton(id.NextId(),
                    (_, r) => ErrorDetailsButtonClick(r),
                    label: Resources.Ribbon_ErrorDetailsButton_Label,
                    imageMso: "FilePermissionView",
                    size: XmlRibbonButtonSize.Large,
                    screentip: null),
            },
            getVisible: (_, r) => GetErrorGroupVisible(r));

        /// <summary>
        /// Creates no tab id of its own. The idMso argument names the built-in tab, such as TabHome
        /// or TabNewMailMessage, that receives the two groups. Here the enable group is placed
        /// before the starting-state group, the reverse of their order on the add-in tab.
        /// </summary>
        private XmlRibbonTab CreateXmlRibbonTabHome(XmlRibbonIdGenerator id, string idMso) =>
            new XmlRibbonTab(
                groups: new[]
                {
                    this.CreateEnableButtonGroup(id, Resources.Ribbon_HomeTab_ElveraEnableGroupLabel, null, true),
                    this.CreateStartingStateButtonGroup(id, Resources.Ribbon_HomeTab_ElveraEnableGroupLabel)
                },
                idMso
            );


        /// <summary>
        /// Same shape as CreateXmlRibbonTabHome, but the first group comes from
        /// CreateOutlookEnableButtonGroup instead of CreateEnableButtonGroup.
        /// </summary>
        private XmlRibbonTab CreateXmlRibbonOutlookTabHome(XmlRibbonIdGenerator id, string idMso) =>
            new XmlRibbonTab(
                groups: new[]{
                    this.CreateOutlookEnableButtonGroup(id, Resources.Ribbon_HomeTab_ElveraEnableGroupLabel),
                    this.CreateStartingStateButtonGroup(id, Resources.Ribbon_HomeTab_ElveraEnableGroupLabel)
                },
                idMso
            );

        /// <summary>
        /// The single button has an empty action and getEnabled always false, so it only displays
        /// the starting-state label and the image from GetStartingStateToggleButtonImage. The
        /// group's visibility comes from GetStartingStateGroupVisible.
        /// </summary>
        private XmlRibbonGroup CreateStartingStateButtonGroup(XmlRibbonIdGenerator id, string label) =>
            new XmlRibbonGroup(id.NextId(),
                label: label,
                controls: new IXmlRibbonControl[]
                {
                    new XmlRibbonButton(id.NextId(),
                        onAction: (_, __) => { },
                        getLabel: (_, __) => Resources.Ribbon_StartingState_Label,
                        getImage: (_, r) => GetStartingStateToggleButtonImage(r),
                        getEnabled: (_, __) => false,
                        size: XmlRibbonButtonSize.Large),
                },
                getVisible: (_, r) => GetStartingStateGroupVisible(r));



        #endregion
        #endregion
    }
}
