/*
 * Supplies the ribbon callbacks that read and toggle outcome-filter checkboxes and forward the
 * track-changes command, and builds the ribbon XML model for the connected Office application.
 * Each callback first returns early when the add-in is disabled (and, for the getters, while
 * startup is incomplete). It then looks up the ribbon view model for the calling control through
 * AddInApplication and reads or updates that model's checking state. CreateXmlRibbonDictionary
 * always registers the main ribbon and adds an Outlook explorer ribbon only for Outlook 2010 or
 * later.
 */
using Extensibility;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model;
using Elvera.AddIn.Model.Checking;
using Elvera.AddIn.UI.View.Helpers;
using Elvera.AddIn.UI.View.Ribbon;
using Elvera.AddIn.Utils;
using Elvera.Logging;
using Elvera.Multitasking;
using Microsoft.Win32;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Enums;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace Elvera.AddIn.Connect {
	public partial class Connect : IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer, IDocumentEventsHandler {

		#region Ribbon XML Creation

		#region Ribbon Callbacks

		/// <summary>
		/// Enabled depends only on CheckingEnabled of the control's view model. The filter parsed
		/// from the tag appears only in the error log. A missing view model yields false.
		/// </summary>
		public bool GetOutcomeFilterEnabled(IRibbonControl control) {
			if (IgnoreIfDisabled(nameof(GetOutcomeFilterEnabled)) || IgnoreUntilStartupComplete(nameof(GetOutcomeFilterEnabled)))
				return false;

			return TryAndHaltOnError(() => {
				var checkingFilter = OutcomeFilter.Parse(control.Tag);
				var viewModel = AddInApplication.GetRibbonViewModel(control);

				try {
					return viewModel != null && viewModel.CheckingEnabled;
				} catch (Exception e) {
					log.Error($"Couldn't get 'pressed' for checkbox. {nameof(checkingFilter)} == {checkingFilter}", e);
					return false;
				}
			}, false, false);
		}

		/// <summary>
		/// Pressed requires all three checks in order. For example, when CheckingEnabled is false
		/// the result is false whatever the settings hold for the parsed filter, and
		/// IsFilterEnabled is never called.
		/// </summary>
		public bool GetOutcomeFilterPressed(IRibbonControl control) {
			if (IgnoreIfDisabled(nameof(GetOutcomeFilterPressed)) || IgnoreUntilStartupComplete(nameof(GetOutcomeFilterPressed)))
				return false;

			return TryAndHaltOnError(() => {
				var checkingFilter = OutcomeFilter.Parse(control.Tag);
				var viewModel = AddInApplication.GetRibbonViewModel(control);

				try {
					return viewModel != null && viewModel.CheckingEnabled && viewModel.CheckingSettings.IsFilterEnabled(checkingFilter);
				} catch (Exception e) {
					log.Error($"Couldn't get 'pressed' for checkbox. {nameof(checkingFilter)} == {checkingFilter}", e);
					return false;
				}
			}, false, false);
		}

		/// <summary>
		/// When the add-in is disabled, InvalidateRibbonIfDisabled handles the ribbon and the click
		/// is dropped without changing settings.
		/// </summary>
		public void OutcomeItemClick(IRibbonControl control, OutcomeFilter checkingFilter, bool newEnabledValue) {
			if (InvalidateRibbonIfDisabled(nameof(OutcomeItemClick)))
				return;

			TryAndHaltOnError(() =>
			{
				var viewModel = AddInApplication.GetRibbonViewModel(control);
				if (viewModel != null) {
					// ToggleApp returns a settings value that is assigned back to
					// CheckingSettings, so the change goes through the view model's setter.
					// Tracking then records the same toggle.
					viewModel.CheckingSettings = viewModel.CheckingSettings.ToggleApp(checkingFilter, newEnabledValue);
					viewModel.Tracking.SetToggleApp(checkingFilter, newEnabledValue);
				} else {
					log.Error("Can't change outcome filter, ribbon VM is null");
					ribbonComponent.Invalidate(); // Sometimes the buttons gets disabled. this should fix it
				}
			}, false);
		}

		/// <summary>
		/// Reads and writes go straight to the Outlook user setting, with no caching here.
		/// </summary>
		private bool IsOutlookExplorerStatusButtonEnabled {
			get {
				return AddInApplication.UserSettings.OutlookUserSettings.IsCheckingEnabledByUser;
			}
			set {
				AddInApplication.UserSettings.OutlookUserSettings.IsCheckingEnabledByUser = value;
			}
		}

		/// <summary>
		/// The new state reaches TrackChangesClicked subscribers only when a view model exists and
		/// checking is enabled. Every path returns false.
		/// </summary>
		public bool TrackChangesRibbonCommand(IRibbonControl control, bool newState) {
			if (InvalidateRibbonIfDisabled(nameof(TrackChangesRibbonCommand)) || control == null)
				return false;

			var vm = AddInApplication.GetRibbonViewModel(control);
			if (vm != null && vm.CheckingEnabled) {
				vm.TrackChangesClicked.OnNext(newState);
			}

			return false;
		}
		#endregion

		/// <summary>
		/// One id generator instance is passed to every ribbon builder called here.
		/// </summary>
		private XmlRibbonDictionary CreateXmlRibbonDictionary(IOfficeApplicationInfo connectedApp) {
			var id = new XmlRibbonIdGenerator("generatedId");

			var ribbonDictionary = new Dictionary<XmlRibbonType, XmlRibbon>() {
				{ XmlRibbonType.WordDocument, CreateXmlRibbonMain(id, connectedApp) }
			};

			// This check reads the connectedApp field, not the parameter. Otherwise the dictionary
			// holds only the WordDocument entry.
			if (this.connectedApp.IsOutlook && this.connectedApp.IsOffice2010OrLater)
				ribbonDictionary.Add(XmlRibbonType.OutlookExplorer, CreateXmlRibbonOutlookExplorer(id));

			return new XmlRibbonDictionary(ribbonDictionary);
		}
		
		private XmlRibbon CreateXmlRibbonOutlookExplorer(XmlRibbonIdGenerator id) {
            var xmlRibbonSettingsGroup = CreateXmlRibbonSettingsGroup(id);
            var xmlRibbonViewTourGroup = CreateXmlRibbonViewTourGroup(id);
			var xmlRibbonErrorGroup = CreateXmlRibbonErrorGroup(id);
			var buyPremiumButtonGroup = CreateXmlRibbonUpdateGroup(id);
			// The group's visibility is decided by GetSettingsGroupVisible, given whether the host
			// is Outlook 2013 or later.
			var xmlRibbonSettingsMailGroup = new XmlRibbonGroup("GroupMailNew", getVisible: (_, r) => GetSettingsGroupVisible(r, connectedApp.IsOutlook2013OrLater()));

			var xmlRibbonGoalGroup = CreateXmlRibbonGoalsGroup(id, true);
			var xmlRibbonPremiumChecksCheckboxGroup = CreateXmlRibbonPremiumChecksOutcomeFilterGroup(id, true);
			var xmlRibbonFreemiumChecksCheckboxGroup = CreateXmlRibbonFreemiumChecksOutcomeFilterGroup(id, true);
			var xmlRibbonFreemiumChecksCheckboxPremiumGroup = CreateXmlRibbonFreemiumChecksOutcomePremiumGroup(id, true);
			var fksCheckBoxGroup = CreateXmlRibbonPremiumChecksStyleGuideGroup(id, true);
			var xmlRibbonFMToolsGroup = CreateXmlRibbonToolsGroup(id, true);

            var groupElveraRibbon = CreateStartingStateButtonGroup(id, Elvera.AddIn.UI.Properties.Resources.Ribbon_HomeTab_ElveraEnableGroupLabel);
            var groupElveraEnableRibbon = CreateOutlookEnableButtonGroup(id, Elvera.AddIn.UI.Properties.Resources.Ribbon_HomeTab_ElveraEnableGroupLabel, "E");
            // The groups are listed in this array in the order they are passed to the tab.
            var tabHomeElveraRibbon = new XmlRibbonTab(ElveraRibbonTabId, new[] { buyPremiumButtonGroup, groupElveraRibbon, groupElveraEnableRibbon, xmlRibbonGoalGroup, xmlRibbonPremiumChecksCheckboxGroup, xmlRibbonFreemiumChecksCheckboxGroup, xmlRibbonFMToolsGroup, xmlRibbonFreemiumChecksCheckboxPremiumGroup, fksCheckBoxGroup, xmlRibbonSettingsMailGroup, xmlRibbonSettingsGroup, xmlRibbonViewTourGroup, xmlRibbonErrorGroup}, "G", getLabel: (_, rc) => GetElveraTabLabel(rc));

            // Where drops a null home tab. The TabComposeTools tab set with the TabMessage home
            // tab is supplied only for Outlook 2013 or later; otherwise that argument is null.
            return new XmlRibbon(new[] { tabHomeElveraRibbon, CreateXmlRibbonOutlookTabHome(id, "TabMail") }.Where(x => x != null), null,
                connectedApp.IsOutlook2013OrLater() ? new[] { new XmlRibbonTabSet("TabComposeTools", new[] { CreateXmlRibbonOutlookTabHome(id, "TabMessage") }) } : null);
		}
		#endregion
	}
}
