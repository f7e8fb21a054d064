/*
 * A settings converter whose seven choice values are message strings.
 */
using System.Windows;

namespace Elvera.AddIn.UI.View.Converters
{
    public class CheckingSettingsToMessageConverter: CheckingSettingsConverter<string>
    {
    }
}
