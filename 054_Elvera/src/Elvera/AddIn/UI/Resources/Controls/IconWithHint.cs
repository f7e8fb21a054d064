using System.Windows.Controls;

namespace Elvera.AddIn.UI.Resources.Controls
{
	/// <summary>
	/// A small icon whose hint shows as its tooltip when the mouse is over it.
	/// </summary>
	public class IconWithHint : ContentControl
	{
	}
}
