/*
 * Settings window that binds to the settings view model, watches typed keys for two hidden words,
 * and closes itself when the model signals logout. Each key press becomes an invariant key-name
 * string, and these are joined into a running word that restarts after a pause longer than five
 * seconds. A matching word either opens the service window with the user settings or clears the
 * settings and reports the outcome through the dialog service.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.UI.Resources.Controls;
using Elvera.AddIn.UI.View.Helpers;
using ReactiveUI;

namespace Elvera.AddIn.UI.View.ViewsNew
{
    public partial class SettingsWindowNew : AddInWindow
    {
        public SettingsWindowNew(ISettingsViewModel vm, IUserSettings userSettings, IDialogService dialogService, 
            [Ninject.Named("dispatcherScheduler")] IScheduler dispatcherScheduler, WindowPopUpWrapper<ServiceWindow> serviceWindow)
        {
            InitializeComponent();
            this.DataContext = vm;

            // The converter gives key names such as "G" for letter keys, which lets the running
            // word be compared with plain text.
            var conv = new KeyConverter();
            var inputs = Observable.FromEventPattern<KeyEventHandler, KeyEventArgs>(
                x => new KeyEventHandler(x),
                x => this.KeyDown += x,
                x => this.KeyDown -= x)
                .Select(x => conv.ConvertToInvariantString((object)x.EventArgs.Key));

            var keypressInterval = TimeSpan.FromSeconds(5);
            // Scan appends each key name unless the gap since the previous key exceeds five
            // seconds, in which case the word restarts from that key; the word is otherwise never
            // trimmed, so a match needs no other keys typed within five seconds before it.
            inputs.TimeInterval()
                .Scan("", (w, c) => c.Interval > keypressInterval ? c.Value : w + c.Value)
                .Subscribe(word =>
                {
                    if (word == "GRDEBUG")
                    {
                        serviceWindow.ShowAndActivate(x => x.SetUserSettings(userSettings), false);
                    }

                    if (word == "GRRESET")
                    {
                        if (userSettings.ClearUserSettings())
                            dialogService.ShowMessage("User settings were cleared.");
                        else
                            dialogService.ShowError("Couldn't clear user settings.");
                    }
                });

            // FirstAsync ends the subscription after one logout signal, ObserveOn runs Close on
            // the dispatcher, and any exception from Close is swallowed.
            vm.LogOut.ObserveOn(dispatcherScheduler).FirstAsync().Subscribe(
                _ =>
                {
                    try
                    {
                        this.Close();
                    }
                    catch
                    {
                    }
                }
            );
            vm.AlreadyUpToDate = false;
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
