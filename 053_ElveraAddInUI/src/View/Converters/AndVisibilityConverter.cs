/*
 * Gives Visible only when every bound Visibility is Visible, and otherwise Collapsed, so Hidden
 * counts as not visible. The seed is Visible, so no inputs give Visible.
 */
using System.Windows;

namespace Elvera.AddIn.UI.View.Converters
{
    public class AndVisibilityConverter: OperationMultiConverter<Visibility>
    {
        public AndVisibilityConverter(): 
            base((a, x) =>
            {
                return  a == Visibility.Visible && x == Visibility.Visible 
                ? Visibility.Visible : Visibility.Collapsed;
            }, Visibility.Visible)
        {
        }
    }
}
