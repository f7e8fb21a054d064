using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Elvera.Bootstrapper.UI.Helper;
using Elvera.Bootstrapper.UI.Properties;
using Elvera.Bootstrapper.UI.ViewModels;
using Elvera.Logging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Elvera.Bootstrapper.UI
{
	/// <summary>
	/// The installer's state and its driving of the engine, in every mode: the engine, its command, the
	/// installer's own command line and the Office applications found. After detection it plans by
	/// itself where nobody is asked (silent, passive, update and uninstall runs), with the Office
	/// products that the command line selects among those installed; it applies each plan, keeps the
	/// status that the engine quits with, and ends a run without a window.
	/// </summary>
	public class Model
	{
		private static readonly ILoggerEx Log = Logging.Logging.GetLogger<Model>();
		private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
		private InstallationState state;
		private bool elveraInstalled;

		public Model(BootstrapperApplication bootstrapper)
		{
			Bootstrapper = bootstrapper;
			Arguments = new CommandLineArguments(bootstrapper);
			MSOffice = new MSOffice();
			var products = Arguments.MSOfficeProductInstall;
			InstallWord = MSOffice.IsInstalled(OfficeAppName.Word) && (products == MSOfficeProductInstall.OnlyWord || products == MSOfficeProductInstall.WordAndOutlook);
			InstallOutlook = MSOffice.IsInstalled(OfficeAppName.Outlook) && (products == MSOfficeProductInstall.OnlyOutlook || products == MSOfficeProductInstall.WordAndOutlook);
			foreach (var app in MSOffice.Installed)
			{
				Log.Info($"Office: {app.Key} {app.Value.Version} {app.Value.Bitness}");
			}
			if (Arguments.InstallDirectory != null)
			{
				Engine.StringVariables["InstallFolder"] = Arguments.InstallDirectory;
			}

			bootstrapper.DetectPackageComplete += (sender, e) =>
			{
				if (e.PackageId == Resources.Package_ElveraInstallerId)
					elveraInstalled = e.State == PackageState.Present;
			};
			bootstrapper.DetectComplete += OnDetectComplete;
			bootstrapper.PlanMsiFeature += OnPlanMsiFeature;
			bootstrapper.PlanComplete += OnPlanComplete;
			bootstrapper.ApplyBegin += (sender, e) => State = InstallationState.Applying;
			bootstrapper.ApplyComplete += (sender, e) => Finish(e.Status, e.Status < 0 ? InstallationState.Failed : InstallationState.Applied);
		}

		public event EventHandler StateChanged;

		public BootstrapperApplication Bootstrapper { get; }

		public Engine Engine => Bootstrapper.Engine;

		public Command Command => Bootstrapper.Command;

		public CommandLineArguments Arguments { get; }

		public MSOffice MSOffice { get; }

		/// <summary>The engine's display, overridden by the installer's own modes: a silent update or a detect run shows nothing, an update runs in the window.</summary>
		public DisplayExt CommandDisplayExt =>
			Arguments.IsSilentUpdateMode || Arguments.IsDetectMode ? DisplayExt.InvisibleMode
			: Arguments.IsUpdateMode ? DisplayExt.UpdateMode
			: (DisplayExt)Command.Display;

		public InstallationState State
		{
			get => state;
			private set
			{
				state = value;
				StateChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool InstallWord { get; set; }

		public bool InstallOutlook { get; set; }

		public LaunchAction PlannedAction { get; set; }

		public string LayoutDirectory { get; set; }

		/// <summary>The window the engine's prompts belong to, if any.</summary>
		public IntPtr WindowHandle { get; set; }

		/// <summary>The status the engine quits with: that of the last detect, plan or apply step.</summary>
		public int Result { get; set; }

		/// <summary>Set where tracking information waits to be sent; nothing in the installer collects any yet.</summary>
		public bool NeedToSendStat { get; set; }

		public Task SafeSendTrackingInfo() => Task.FromResult(0);

		private InstallationState DetectedState => elveraInstalled ? InstallationState.DetectedPresent : InstallationState.DetectedAbsent;

		private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
		{
			if (e.Status < 0 || Arguments.IsDetectMode)
			{
				Finish(e.Status, e.Status < 0 ? InstallationState.Failed : DetectedState);
				return;
			}
			State = DetectedState;
			// A layout asks for its folder first (ElveraBA.PlanLayout, started by the window's view model).
			if (Command.Action != LaunchAction.Layout && (CommandDisplayExt != DisplayExt.Full || Command.Action == LaunchAction.Uninstall))
			{
				PlannedAction = Command.Action;
				Engine.Plan(PlannedAction);
			}
		}

		private void OnPlanMsiFeature(object sender, PlanMsiFeatureEventArgs e)
		{
			if (e.PackageId == Resources.Package_ElveraInstallerId && PlannedAction != LaunchAction.Uninstall
				&& Enum.TryParse(e.FeatureId, out OfficeAppName app))
			{
				e.State = (app == OfficeAppName.Word ? InstallWord : InstallOutlook) ? FeatureState.Local : FeatureState.Absent;
			}
		}

		private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
		{
			if (e.Status < 0)
			{
				Finish(e.Status, InstallationState.Failed);
				return;
			}
			Engine.Apply(WindowHandle);
		}

		private void Finish(int status, InstallationState endState)
		{
			Log.Info($"Finished in {endState}: 0x{status:X8}");
			Result = status;
			State = endState;
			if (!InstallationStateEx.IsInUIMode(CommandDisplayExt))
			{
				dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)dispatcher.InvokeShutdown);
			}
		}
	}
}
