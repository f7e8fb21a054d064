using System.Windows;

namespace Elvera.Desktop.Program
{
    /// <summary>
    /// The WPF application: its resources and message loop. It ends when the program asks
    /// (ShutdownMode is explicit), since the app lives in the background without a main window.
    /// </summary>
    public partial class App : Application
    {
    }
}
