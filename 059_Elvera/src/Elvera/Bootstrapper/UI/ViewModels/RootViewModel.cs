using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Elvera.Bootstrapper.UI.Helper;
using Elvera.Bootstrapper.UI.Properties;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Elvera.Bootstrapper.UI.ViewModels
{
	/// <summary>
	/// The installer window's view model, and the driver of the engine in every mode: it follows
	/// detection, plans by itself where nobody is asked (silent, passive, update and uninstall runs,
	/// with the Office products that the command line selects among those installed), applies each
	/// plan, and ends a run without a window with the engine's status.
	/// </summary>
	public class RootViewModel : INotifyPropertyChanged
	{
		private InstallationState state;
		private bool installWord;
		private bool installOutlook;
		private bool elveraInstalled;
		private int progress;

		public RootViewModel()
		{
			var products = Model.Arguments.MSOfficeProductInstall;
			WordDetected = Model.MSOffice.IsInstalled(OfficeAppName.Word);
			OutlookDetected = Model.MSOffice.IsInstalled(OfficeAppName.Outlook);
			installWord = WordDetected && (products == MSOfficeProductInstall.OnlyWord || products == MSOfficeProductInstall.WordAndOutlook);
			installOutlook = OutlookDetected && (products == MSOfficeProductInstall.OnlyOutlook || products == MSOfficeProductInstall.WordAndOutlook);
			foreach (var app in Model.MSOffice.Installed)
			{
				ElveraBA.Log($"Office: {app.Key} {app.Value.Version} {app.Value.Bitness}");
			}

			var bootstrapper = Model.Bootstrapper;
			bootstrapper.DetectPackageComplete += OnDetectPackageComplete;
			bootstrapper.DetectComplete += OnDetectComplete;
			bootstrapper.PlanMsiFeature += OnPlanMsiFeature;
			bootstrapper.PlanComplete += OnPlanComplete;
			bootstrapper.ApplyBegin += (sender, e) => State = InstallationState.Applying;
			bootstrapper.ExecuteProgress += OnExecuteProgress;
			bootstrapper.ApplyComplete += OnApplyComplete;

			InstallCommand = new RelayCommand(Install, () => State == InstallationState.DetectedAbsent || State == InstallationState.DetectedPresent);
			CancelCommand = new RelayCommand(Cancel, () => State == InstallationState.Applying && !Canceled);
			CloseCommand = new RelayCommand(() => ElveraBA.MainWindow.Close());
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private static Model Model => ElveraBA.Model;

		public InstallationState State
		{
			get => state;
			private set
			{
				state = value;
				OnPropertyChanged();
				OnPropertyChanged(nameof(Title));
				OnPropertyChanged(nameof(Description));
				ElveraBA.BootstrapperDispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
				{
					InstallCommand.RaiseCanExecuteChanged();
					CancelCommand.RaiseCanExecuteChanged();
				}));
			}
		}

		public string Title => Text("Title");

		public string Description => Text("Description");

		public bool WordDetected { get; }

		public bool OutlookDetected { get; }

		public bool InstallWord
		{
			get => installWord;
			set { installWord = value; OnPropertyChanged(); }
		}

		public bool InstallOutlook
		{
			get => installOutlook;
			set { installOutlook = value; OnPropertyChanged(); }
		}

		public int Progress
		{
			get => progress;
			private set { progress = value; OnPropertyChanged(); }
		}

		public bool Canceled { get; private set; }

		public IntPtr ViewWindowHandle { get; set; }

		public RelayCommand InstallCommand { get; }

		public RelayCommand CancelCommand { get; }

		public RelayCommand CloseCommand { get; }

		private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
		{
			if (e.PackageId == Resources.Package_ElveraInstallerId)
			{
				elveraInstalled = e.State == PackageState.Present;
			}
		}

		private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
		{
			if (e.Status < 0 || Model.Arguments.IsDetectMode)
			{
				Finish(e.Status, e.Status < 0 ? InstallationState.Failed : DetectedState);
				return;
			}
			State = DetectedState;
			if (Model.Command.Action == LaunchAction.Layout)
			{
				ElveraBA.PlanLayout();
			}
			else if (Model.CommandDisplayExt != DisplayExt.Full || Model.Command.Action == LaunchAction.Uninstall)
			{
				ElveraBA.Plan(Model.Command.Action);
			}
		}

		private InstallationState DetectedState => elveraInstalled ? InstallationState.DetectedPresent : InstallationState.DetectedAbsent;

		private void OnPlanMsiFeature(object sender, PlanMsiFeatureEventArgs e)
		{
			if (e.PackageId == Resources.Package_ElveraInstallerId && Model.PlannedAction != LaunchAction.Uninstall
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
			Model.Engine.Apply(ViewWindowHandle);
		}

		private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e)
		{
			Progress = e.OverallPercentage;
			if (Canceled)
			{
				e.Result = Result.Cancel;
			}
		}

		private void OnApplyComplete(object sender, ApplyCompleteEventArgs e) =>
			Finish(e.Status, e.Status < 0 ? InstallationState.Failed : InstallationState.Applied);

		/// <summary>Keeps the status for the engine's quit; a run without a window ends here.</summary>
		private void Finish(int status, InstallationState endState)
		{
			ElveraBA.Log($"Finished in {endState}: 0x{status:X8}");
			Model.Result = status;
			State = endState;
			if (!InstallationStateEx.IsInUIMode(Model.CommandDisplayExt))
			{
				var dispatcher = ElveraBA.BootstrapperDispatcher;
				dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => dispatcher.InvokeShutdown()));
			}
		}

		private void Install()
		{
			while (Model.MSOffice.GetIsOfficeRunning(true))
			{
				if (MessageBox.Show(string.Format(Resources.MessageBox_Message_OfficeIsRunningOnInstall, "Microsoft Office"), Resources.ProductTitle,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
				{
					return;
				}
			}
			ElveraBA.Plan(LaunchAction.Install);
		}

		private void Cancel()
		{
			if (MessageBox.Show(string.Format(Resources.MessageBox_Message_CancelQuestion, Resources.ProductTitle), Resources.ProductTitle,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				Canceled = true;
			}
		}

		/// <summary>The resource text of this state, e.g. Title_DetectedAbsent, Title_Applying_Install, Description_Failed_Canceled.</summary>
		private string Text(string kind)
		{
			var action = Model.PlannedAction == LaunchAction.Uninstall ? "Uninstall" : Model.PlannedAction == LaunchAction.Unknown ? "UnexpectedFailure" : "Install";
			var name = State == InstallationState.Applying || State == InstallationState.Applied ? $"{kind}_{State}_{action}"
				: State == InstallationState.Failed ? $"{kind}_Failed_{((Model.Result & 0xFFFF) == (int)Error.UserCancelled ? "Canceled" : action)}"
				: $"{kind}_{State}";
			return string.Format(Resources.ResourceManager.GetString(name, Resources.Culture) ?? "", Resources.ProductTitle);
		}

		private void OnPropertyChanged([CallerMemberName] string name = null) =>
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
	}
}
