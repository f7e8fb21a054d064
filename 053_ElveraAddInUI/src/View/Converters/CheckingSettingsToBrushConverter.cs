/*
 * A settings converter whose seven choice values are brushes.
 */
using System.Windows.Media;

namespace Elvera.AddIn.UI.View.Converters
{
    public class CheckingSettingsToBrushConverter: CheckingSettingsConverter<Brush>
    {
    }
}
