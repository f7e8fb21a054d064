// Stand-in for MahApps.Metro's MetroWindow (not served): a plain WPF Window, without MahApps' styling,
// that XAML names as controls:MetroWindow under xmlns:controls="http://metro.mahapps.com/winfx/xaml/controls".
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
