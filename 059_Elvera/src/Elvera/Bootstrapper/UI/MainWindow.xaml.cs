using Elvera.Bootstrapper.UI.Helper;
using Elvera.Bootstrapper.UI.Properties;
using Elvera.Bootstrapper.UI.ViewModels;
using Elvera.Logging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Elvera.Bootstrapper.UI
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	/// <remarks>
	/// Some functions you can use to manage the GUI thread are:
	/// Dispatcher.CheckAccess - returns true if you're on the GUI thread
	/// Dispatcher.VerifyAccess - throws an exception if you're not on the GUI thread
	/// </remarks>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Cleared by CloseWithoutAsking so that Closing skips the cancel step.
		/// </summary>
		private bool askBeforeClosing = true;
		public MainWindow()
		{
			ElveraBA.Log("MainWindow.ctor()");
			this.InitializeComponent();
			ElveraBA.Log("MainWindow.ctor() - finish");
		}

		public MainWindow(RootViewModel viewModel)
		{
			ElveraBA.Log("MainWindow.ctor(root)");
			this.DataContext = viewModel;
			ElveraBA.Log("MainWindow: DataContext - finish");

			Closing += (sender, e) =>
			{
				ElveraBA.Log($"Closing...");
				// While applying, a close goes through cancel, and the window stays open unless
				// the cancel took effect.
				if (askBeforeClosing && viewModel.State == InstallationState.Applying)
				{
					viewModel.CancelCommand.Execute(null);
					e.Cancel = !viewModel.Canceled;
				}
				try
				{
					if (ElveraBA.Model.NeedToSendStat)
					{
						ElveraBA.Log($"Send tracking...");
						// Tracking gets at most one second so closing is not held up. Failures are
						// only logged.
						ElveraBA.Model.SafeSendTrackingInfo().Wait(TimeSpan.FromSeconds(1));
					}
				}
				catch (Exception exception)
				{
					ElveraBA.Log($"Failed to send tracking: {exception}");
				}
			};
			ElveraBA.Log("MainWindow: this.Closing += - finish");

			// Ends Dispatcher.Run in ElveraBA.Run, which then quits the engine.
			Closed += (sender, e) => Dispatcher.InvokeShutdown();
			ElveraBA.Log("MainWindow: this.Closed += - finish");

			InitializeComponent();
			ElveraBA.Log("MainWindow: InitializeComponent - finish");

			// Creates the native handle before Show so the view model has it from the start.
			viewModel.ViewWindowHandle = new WindowInteropHelper(this).EnsureHandle();
			ElveraBA.Log("MainWindow.ctor(root) - finish");
		}

		public void CloseWithoutAsking(bool askBeforeClosing = false)
		{
			this.askBeforeClosing = askBeforeClosing;
			Close();
		}
	}
}
