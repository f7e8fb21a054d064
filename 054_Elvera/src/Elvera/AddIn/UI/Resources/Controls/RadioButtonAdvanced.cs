using System.Windows.Controls;

namespace Elvera.AddIn.UI.Resources.Controls
{
	/// <summary>
	/// The radio button of the add-in's option lists (the Proofit edit types).
	/// </summary>
	public class RadioButtonAdvanced : RadioButton
	{
	}
}
