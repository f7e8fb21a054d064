/*
 * Gives Visible when any bound Visibility is Visible, and otherwise Collapsed. The seed is
 * Collapsed, so an empty input list gives Collapsed.
 */
using System.Windows;

namespace Elvera.AddIn.UI.View.Converters
{
    public class OrVisibilityConverter: OperationMultiConverter<Visibility>
    {
        public OrVisibilityConverter(): 
            base((a, x) =>
            {
                return  a == Visibility.Visible || x == Visibility.Visible 
                ? Visibility.Visible : Visibility.Collapsed;
            }, Visibility.Collapsed)
        {
        }
    }
}
