using System.Windows;

namespace Elvera.AddIn.UI
{
    /// <summary>
    /// The add-in's WPF application, created once inside the host (Word or Outlook), which never
    /// shuts it down by closing windows: it holds the resources that the add-in's windows share.
    /// </summary>
    public partial class App : Application
    {
    }
}
