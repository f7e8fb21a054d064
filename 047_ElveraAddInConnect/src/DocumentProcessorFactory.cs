/*
 * Holds the long-lived services a document checker needs and assembles a new DocChecker from them
 * on each request. The constructor takes thirteen dependencies and stores each one only after
 * Guard.CheckIfNull has seen it. CreateDocumentProcessor then creates fresh per-checker helpers:
 * the unit store, the alert processor, the underline marker, and the checker and sync factories.
 * It hands these, the shared services and the caller's settings to the DocChecker constructor.
 */
using System;
using System.Reactive;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.AlertVisibility;
using Elvera.AddIn.Interfaces.OperationContext;
using Elvera.AddIn.Model;
using Elvera.AddIn.Model.Factory;
using Elvera.AddIn.Model.UE.ViewModel;
using Elvera.Api.Interfaces;
using Elvera.Batteries;
using Elvera.Multitasking;
using Elvera.AddIn.Interfaces.Office;

namespace Elvera.AddIn.Connect
{
	public class DocumentProcessorFactory : IDocumentProcessorFactory
	{
		/// <summary>
		/// Every field is passed on unchanged; none is read here beyond building the objects in
		/// CreateDocumentProcessor.
		/// </summary>
		private readonly SharedTimerWrapper sharedTimerWrapper;
		private readonly System.Windows.Threading.Dispatcher applicationCurrentDispatcher;
		private readonly IDocumentProvider documentProvider;
		private readonly IWordOperationContext wordOperationContext;
		private readonly IOfficeWindows officeWindows;
		private readonly IDocumentTrackingProvider childTrackingProvider;
		private readonly IFeaturesProvider featuresProvider;
		private readonly IXAlertsFactory xAlertsFactory;
		private readonly IToneDetectorFactory toneDetectorFactory;
		private readonly IAlertVisibilityPriority alertVisibilityPriority;
		private readonly IAlertVisibilityManagerFactory alertVisibilityManagerFactory;
		private readonly IUserSettings userSettings;
		private readonly IAddInApplication addInApplication;

		public DocumentProcessorFactory(SharedTimerWrapper sharedTimerWrapper, System.Windows.Threading.Dispatcher applicationCurrentDispatcher, IDocumentProvider documentProvider, IWordOperationContext wordOperationContext, IOfficeWindows officeWindows, IDocumentTrackingProvider childTrackingProvider, IFeaturesProvider featuresProvider, IXAlertsFactory xAlertsFactory, IToneDetectorFactory toneDetectorFactory, IAlertVisibilityPriority alertVisibilityPriority, IAlertVisibilityManagerFactory alertVisibilityManagerFactory, IUserSettings userSettings, IAddInApplication addInApplication)
		{
			// Guard.CheckIfNull returns the value it checks, and that value is what lands in each
			// field.
			this.sharedTimerWrapper = Guard.CheckIfNull(sharedTimerWrapper, nameof(sharedTimerWrapper));
			this.applicationCurrentDispatcher = Guard.CheckIfNull(applicationCurrentDispatcher, nameof(applicationCurrentDispatcher));
			this.documentProvider = Guard.CheckIfNull(documentProvider, nameof(documentProvider));
			this.wordOperationContext = Guard.CheckIfNull(wordOperationContext, nameof(wordOperationContext));
			this.officeWindows = Guard.CheckIfNull(officeWindows, nameof(officeWindows));
			this.childTrackingProvider = Guard.CheckIfNull(childTrackingProvider, nameof(childTrackingProvider));
			this.featuresProvider = Guard.CheckIfNull(featuresProvider, nameof(featuresProvider));
			this.xAlertsFactory = Guard.CheckIfNull(xAlertsFactory, nameof(xAlertsFactory));
			this.toneDetectorFactory = Guard.CheckIfNull(toneDetectorFactory, nameof(toneDetectorFactory));
			this.alertVisibilityPriority = Guard.CheckIfNull(alertVisibilityPriority, nameof(alertVisibilityPriority));
			this.alertVisibilityManagerFactory = Guard.CheckIfNull(alertVisibilityManagerFactory, nameof(alertVisibilityManagerFactory));
			this.userSettings = Guard.CheckIfNull(userSettings, nameof(userSettings));
			this.addInApplication = Guard.CheckIfNull(addInApplication, nameof(addInApplication));
		}

		public IDocumentProcessor CreateDocumentProcessor(IApiModel apiModel, IUserTypeSpecificCheckingSettings userTypeSpecificCheckingSettings, IObservable<ISidebarDimensions> sidebarDimensions, ICheckingSettings checkingSettings)
		{
			// One XUnits per checker, shared by the checker factory, the sync factory and the
			// DocChecker, so all three work on the same units; a second call gets a separate set.
			var xUnits = new XUnits();

			var docCheckerAlertProcessor = new DocCheckerAlertProcessor();

			// The marker is new per checker but is built from the same shared timer, dispatcher,
			// window list and visibility priority as every other checker.
			var overlayUnderlinesMarker = new OverlayUnderlinesMarker(this.alertVisibilityPriority, officeWindows, sharedTimerWrapper,
				applicationCurrentDispatcher, childTrackingProvider);

			var xCheckerFactory = new XCheckerFactory(xUnits, featuresProvider, childTrackingProvider, userSettings, addInApplication);

			var uirSyncFactory = new UnitsSyncFactory(xUnits, documentProvider);

			// Tracking is fetched from the provider at this moment, so the checker keeps the
			// tracking that was current when it was created. Arguments are positional here and
			// must follow the DocChecker constructor's order.
			return new DocChecker(
				documentProvider,
				apiModel,
				userTypeSpecificCheckingSettings,
				childTrackingProvider.GetTracking(),
				applicationCurrentDispatcher,
				sidebarDimensions,
				checkingSettings,
				sharedTimerWrapper,
				wordOperationContext,
				docCheckerAlertProcessor,
				officeWindows,
				overlayUnderlinesMarker,
				xAlertsFactory,
				xCheckerFactory,
				toneDetectorFactory,
				xUnits,
				uirSyncFactory,
				alertVisibilityManagerFactory);
		}
	}
}
