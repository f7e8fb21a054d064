using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Threading;
using Elvera.Bootstrapper.UI.Helper;
using Elvera.Bootstrapper.UI.Properties;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Elvera.Bootstrapper.UI.ViewModels
{
	/// <summary>
	/// The installer window's view model over the Model: the state's title and description, the Office
	/// products to install, the progress, and the install, cancel and close commands.
	/// </summary>
	public class RootViewModel : INotifyPropertyChanged
	{
		private int progress;

		public RootViewModel()
		{
			WordDetected = Model.MSOffice.IsInstalled(OfficeAppName.Word);
			OutlookDetected = Model.MSOffice.IsInstalled(OfficeAppName.Outlook);
			Model.StateChanged += (sender, e) =>
			{
				OnPropertyChanged(nameof(State));
				OnPropertyChanged(nameof(Title));
				OnPropertyChanged(nameof(Description));
				ElveraBA.BootstrapperDispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
				{
					InstallCommand.RaiseCanExecuteChanged();
					CancelCommand.RaiseCanExecuteChanged();
				}));
			};
			Model.Bootstrapper.DetectComplete += (sender, e) =>
			{
				if (e.Status >= 0 && Model.Command.Action == LaunchAction.Layout)
					ElveraBA.PlanLayout();
			};
			Model.Bootstrapper.ExecuteProgress += (sender, e) =>
			{
				Progress = e.OverallPercentage;
				if (Canceled)
					e.Result = Result.Cancel;
			};

			InstallCommand = new RelayCommand(Install, () => State == InstallationState.DetectedAbsent || State == InstallationState.DetectedPresent);
			CancelCommand = new RelayCommand(Cancel, () => State == InstallationState.Applying && !Canceled);
			CloseCommand = new RelayCommand(() => ElveraBA.MainWindow.Close());
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private static Model Model => ElveraBA.Model;

		public InstallationState State => Model.State;

		public string Title => Text("Title");

		public string Description => Text("Description");

		public bool WordDetected { get; }

		public bool OutlookDetected { get; }

		public bool InstallWord
		{
			get => Model.InstallWord;
			set { Model.InstallWord = value; OnPropertyChanged(); }
		}

		public bool InstallOutlook
		{
			get => Model.InstallOutlook;
			set { Model.InstallOutlook = value; OnPropertyChanged(); }
		}

		public int Progress
		{
			get => progress;
			private set { progress = value; OnPropertyChanged(); }
		}

		public bool Canceled { get; private set; }

		public IntPtr ViewWindowHandle
		{
			get => Model.WindowHandle;
			set => Model.WindowHandle = value;
		}

		public RelayCommand InstallCommand { get; }

		public RelayCommand CancelCommand { get; }

		public RelayCommand CloseCommand { get; }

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
