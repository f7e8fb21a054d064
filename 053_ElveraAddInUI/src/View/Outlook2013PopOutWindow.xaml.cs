/*
 * Shows a pop-out settings window that treats the first close request as a step: it cancels that
 * close and clears the view model's first-window flag, and only a later close goes through. The
 * window shares the settings view model, sets the flag on construction, and closes directly
 * whenever SetOutlook2013PopOutByDefault emits.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows;
using Elvera.AddIn.Interfaces;
using Ninject;

namespace Elvera.AddIn.UI.View
{
  public partial class Outlook2013PopOutWindow
  {
    public Outlook2013PopOutWindow(ISettingsViewModel vm, [Named("dispatcherScheduler")] IScheduler dispatcherScheduler)
    {
      InitializeComponent();
      vm.IsOutlook2013PopOutFirstWindowVisible = true;
      DataContext = vm;

      Closing += (s, e) =>
                 {
                   if (vm.IsOutlook2013PopOutFirstWindowVisible)
                   {
                     e.Cancel = true;
                     vm.IsOutlook2013PopOutFirstWindowVisible = false;
                   }
                 };

      vm.SetOutlook2013PopOutByDefault
        .ObserveOn(dispatcherScheduler)
        .Subscribe(_ =>
                   {
                     try
                     {
                       // The flag is cleared before Close so the Closing handler does not cancel
                       // this close.
                       vm.IsOutlook2013PopOutFirstWindowVisible = false;
                       Close();
                     }
                     catch (Exception)
                     {
                     }
                   });
    }

    void Close_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
