using System.Threading.Tasks;
using Elvera.Bootstrapper.UI.Helper;
using Elvera.Bootstrapper.UI.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Elvera.Bootstrapper.UI
{
	/// <summary>
	/// The installer's state shared by the UI: the engine, its command, the installer's own command
	/// line, the Office applications found, what is planned and the result the engine quits with.
	/// </summary>
	public class Model
	{
		public Model(BootstrapperApplication bootstrapper)
		{
			Bootstrapper = bootstrapper;
			Arguments = new CommandLineArguments(bootstrapper);
			MSOffice = new MSOffice();
			if (Arguments.InstallDirectory != null)
			{
				Engine.StringVariables["InstallFolder"] = Arguments.InstallDirectory;
			}
		}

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

		public LaunchAction PlannedAction { get; set; }

		public string LayoutDirectory { get; set; }

		/// <summary>The status the engine quits with: that of the last detect, plan or apply step.</summary>
		public int Result { get; set; }

		/// <summary>Set where tracking information waits to be sent; nothing in the installer collects any yet.</summary>
		public bool NeedToSendStat { get; set; }

		public Task SafeSendTrackingInfo() => Task.FromResult(0);
	}
}
