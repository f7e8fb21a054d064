/*
 * A settings converter whose seven choice values are styles.
 */
using System.Windows;

namespace Elvera.AddIn.UI.View.Converters
{
    public class CheckingSettingsToStyleConverter: CheckingSettingsConverter<Style>
    {
    }
}
