using System.Windows;

namespace Elvera.AddIn.UI.Resources.Controls
{
	/// <summary>
	/// The base of the add-in's own windows (settings, about, support, proxy settings, Proofit):
	/// a plain WPF window that the add-in opens through its pop-up wrapper.
	/// </summary>
	public class AddInWindow : Window
	{
	}
}
