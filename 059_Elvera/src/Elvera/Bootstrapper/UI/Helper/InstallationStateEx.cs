using Elvera.Bootstrapper.UI.ViewModels;

namespace Elvera.Bootstrapper.UI.Helper
{
	public static class InstallationStateEx
	{
		/// <summary>
		/// Whether the installer shows its window and asks the user: a full run, or the update mode,
		/// which runs by itself in the window. Passive, silent and detect runs show nothing.
		/// </summary>
		public static bool IsInUIMode(DisplayExt displayExt) =>
			displayExt == DisplayExt.Full || displayExt == DisplayExt.UpdateMode;
	}
}
