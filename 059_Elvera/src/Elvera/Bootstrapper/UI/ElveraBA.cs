/*
 * Runs the installer's custom bootstrapper interface. Run creates the shared Model and uses a
 * named mutex to allow one interactive instance, and it stops on a pending reboot or a declined
 * uninstall prompt. It then starts engine detection, shows MainWindow in UI mode and pumps the WPF
 * dispatcher until that dispatcher shuts down. The static properties set in Run are read by the
 * rest of the UI, and Plan and PlanLayout need Model to be assigned first. The browser and
 * application launch helpers swallow their failures.
 */
using Elvera.Logging;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Win32;

using Elvera.Bootstrapper.UI.Helper;
using Elvera.Bootstrapper.UI.Properties;
using Elvera.Bootstrapper.UI.ViewModels;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;
using Forms = System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Elvera.Bootstrapper.UI
{
	internal class ElveraBA : BootstrapperApplication
	{
		public static Dispatcher BootstrapperDispatcher { get; private set; }
		public static RootViewModel RootViewModel { get; private set; }
		public static Model Model { get; private set; }
		public static MainWindow MainWindow { get; private set; }
		/// <summary>
		/// Messages logged before Run assigns Model are dropped, because the null-conditional skips
		/// the call. That includes messages from the logger set up in the static constructor.
		/// </summary>
		public static void Log(string text) => Model?.Bootstrapper.Engine.Log(LogLevel.Verbose, text);

		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);
		[DllImport("user32.dll")]
		private static extern bool BringWindowToTop(IntPtr hWnd);

		static ElveraBA()
		{
			// Registering this in the static constructor lets exceptions thrown even before Run
			// reach the handler below.
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

			// Sends the shared logging facade into the engine log, with each message prefixed by
			// the ToString text of its level.
			Logging.Logging.Init(_ => new FuncLogger((msg, logLevel) => Log($"{logLevel.ToString()}: {msg}")));
		}

		private Mutex CheckSingleInstance()
		{
			var createdNew = false;
			// The mutex asks for initial ownership. createdNew is false when a mutex with this
			// name already exists, and null then tells the caller another instance is running.
			var singleInstanceMutex = new System.Threading.Mutex(true, "ElveraInstaller-09ebd82a-a4f2-4754-9322-4aa9aae7d633", out createdNew);
			if (!createdNew)
			{
				return null;
			}
			return singleInstanceMutex;
		}

		protected override void Run()
		{
			Engine.Log(LogLevel.Verbose, "Launching Elvera.Bootstrapper UX");
			Engine.Log(LogLevel.Verbose, $"Command.Resume = {Command.Resume}" + $"; Command.Action = {Command.Action}" + $"; Command.Relation = {Command.Relation}");

			Model = new Model(this);
			// Only a DisplayExt.Full launch aborts on a duplicate instance. Other display modes go
			// on with a null mutex, and a held mutex is disposed in the finally block.
			var singleInstanceMutex = CheckSingleInstance();
			try
			{
				var uiMode = InstallationStateEx.IsInUIMode(Model.CommandDisplayExt);
				if (Model.CommandDisplayExt == DisplayExt.Full && singleInstanceMutex == null)
				{
					Engine.Log(LogLevel.Error, "Already running an instance of installer, aborting.");
					Forms.MessageBox.Show(Resources.Error_InstallerAlreadyRunning, Resources.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					Engine.Quit(1626);
					return;
				}
				// A pending reboot always stops the run. The message box appears only in UI mode,
				// so a silent run just quits with the same code.
				if (Command.Resume == ResumeType.RebootPending)
				{
					Engine.Log(LogLevel.Error, "A reboot is pending, aborting.");
					if (uiMode)
					{
						Forms.MessageBox.Show(Resources.Error_RebootPending, Resources.ProductTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					Engine.Quit(1626);
					return;
				}

				// The confirmation dialogs appear only for an interactive uninstall, and declining
				// them quits before detection starts.
				if (uiMode && Model.Command.Action == LaunchAction.Uninstall && !ResumeUninstallMessageBoxes())
				{
					Engine.Quit(1626);
					return;
				}

				// This is stored before the window exists because PlanLayout marshals its folder
				// dialog onto this dispatcher.
				BootstrapperDispatcher = Dispatcher.CurrentDispatcher;
				var rootViewModel = new RootViewModel();
				RootViewModel = rootViewModel;

				// This only starts detection. Its results arrive through engine callbacks while
				// Dispatcher.Run below pumps messages.
				Engine.Detect();

				if (uiMode)
				{
					Log("Create UI");
					Log("Create MainWindow");
					MainWindow = new MainWindow(rootViewModel);
					Log("Create MainWindow - finish");
					MainWindow.Show();
					Log("MainWindow.Show - finish");
					Log("Create UI - finish");
				}

				Log("before Dispatcher.Run()");
				// Blocks until the dispatcher is shut down, which MainWindow does when it closes.
				// Model.Result then becomes the exit code.
				Dispatcher.Run();
				Log("after Dispatcher.Run()");
				Engine.Quit(Model.Result);
			}
			finally
			{
				if (singleInstanceMutex != null)
				{
					singleInstanceMutex.Dispose();
				}
				BootstrapperDispatcher?.Thread.Abort();
			}
		}

		/// <summary>
		/// Returns true only if the user answers Yes. If GetIsOfficeRunning reports true, the user
		/// must keep pressing OK until it reports false. No or Cancel returns false.
		/// </summary>
		private bool ResumeUninstallMessageBoxes()
		{
			var resultWarning = Forms.MessageBox.Show(
				Resources.MessageBox_Message_DeleteElvera,
				Resources.ProductTitle,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (resultWarning == DialogResult.Yes)
			{
				while (Model.MSOffice.GetIsOfficeRunning(false))
				{
					var resultOffice = Forms.MessageBox.Show(
						Resources.MessageBox_Message_OfficeIsRunningOnUninstall,
						Resources.ProductTitle,
						MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
					if (resultOffice != DialogResult.OK)
					{
						return false;
					}
				}
			}
			else
			{
				return false;
			}

			return true;
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// Logs to the engine when a Model exists. If there is no Model, or logging throws, the
			// exception text is shown in a message box instead.
			if (Model != null)
			{
				try
				{
					Model.Bootstrapper.Engine.Log(LogLevel.Verbose, e.ExceptionObject.ToString());
				}
				catch
				{
					Forms.MessageBox.Show(
						$"Error:\n\n{e.ExceptionObject.ToString()}\n\nPlease contact technical support.",
						Resources.ProductTitle);
				}
			}
			else
			{
				Forms.MessageBox.Show(
					$"Error:\n\n{e.ExceptionObject.ToString()}\n\nPlease contact technical support.",
					Resources.ProductTitle);
			}
		}

		/// <summary>
		/// Tests correct default internet browser and attempts to launch it.  
		/// Falls back to opening the page through the shell if default browser isn't found or 
		/// cannot be launched. 
		/// </summary>
		/// <param name="url">URL to open.</param>
		public static void OpenUrlInBrowser(Uri url)
		{
			try
			{
				// try to get default browser.
				string browser;
				// A missing key, or any other failure in this block, falls to the outer catch,
				// which hands the URL to the shell.
				using (var key = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false))
				{
					browser = key.GetValue(null).ToString().Replace('"', '"');
					if (!browser.EndsWith(".exe"))
					{
						// Cuts any arguments after the executable, for example "C:\Apps\web.exe
						// -url %1" becomes "C:\Apps\web.exe".
						browser = browser.Substring(0, browser.IndexOf(".exe", StringComparison.Ordinal) + 4);
					}
				}
				// launch page in default browser.
				var p = new Process
				{
					StartInfo =
					{
						FileName = browser,
						Arguments = url.AbsoluteUri
					}
				};
				p.Start();
				// Bringing the window forward is best effort. MainWindowHandle may still be zero
				// right after Start, and any error is ignored.
				try
				{
					// Attempt to laucn browser window in foreground.
					SetForegroundWindow(p.MainWindowHandle);
					BringWindowToTop(p.MainWindowHandle);
				}
				catch (Exception) { }
			}
			catch (Exception)
			{
				// launch page in default browser.
				try
				{
					Process.Start(url.AbsoluteUri);
				}
				catch (Exception) { }
			}
		}
		/// <summary>
		/// Launches Elvera application.
		/// </summary>
		public static void RunApplication(string path)
		{
			try
			{
				// The file is started only if it exists. Launch errors are swallowed, so the
				// caller gets no sign of failure.
				if (!String.IsNullOrEmpty(path) && File.Exists(path))
				{
					Process.Start(path);
				}
			}
			catch { }
		}

		public static void Plan(LaunchAction action)
		{
			// Model.PlannedAction keeps the same action that is passed to the engine.
			Model.PlannedAction = action;
			Model.Engine.Plan(Model.PlannedAction);
		}

		public static void PlanLayout()
		{
			// With no layout directory on the command line, the current directory is the default.
			if (string.IsNullOrEmpty(Model.Command.LayoutDirectory))
			{
				Model.LayoutDirectory = Directory.GetCurrentDirectory();
				if (Model.CommandDisplayExt == DisplayExt.Full)
				{
					// The dialog runs on the dispatcher thread that Run pumps. Cancelling it
					// closes the window with askBeforeClosing off instead of planning.
					BootstrapperDispatcher.Invoke(() =>
					{
						var folderDialog = new FolderBrowserDialog();
						folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;
						folderDialog.SelectedPath = Model.LayoutDirectory;
						var result = folderDialog.ShowDialog();
						if (result == DialogResult.OK)
						{
							Model.LayoutDirectory = folderDialog.SelectedPath;
							Plan(Model.Command.Action);
						}
						else
						{
							MainWindow.CloseWithoutAsking();
						}
					});
				}
				else
				{
					Plan(Model.Command.Action);
				}
			}
			else
			{
				Model.LayoutDirectory = Model.Command.LayoutDirectory;
				Plan(Model.Command.Action);
			}
		}
	}
}
