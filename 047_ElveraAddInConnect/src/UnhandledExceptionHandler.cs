using System;
using System.Windows.Threading;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// Hands exceptions that nothing caught on the add-in's UI dispatchers to Connect, which halts
    /// the add-in (and reports the crash) instead of letting them take Office down.
    /// </summary>
    public class UnhandledExceptionHandler
    {
        private readonly Action<Exception> onUnhandledException;

        public UnhandledExceptionHandler(Action<Exception> onUnhandledException)
        {
            this.onUnhandledException = onUnhandledException;
        }

        public void RegisterWpfApplication(System.Windows.Application application)
        {
            RegisterDispatcher(application.Dispatcher);
        }

        public void RegisterDispatcher(Dispatcher dispatcher)
        {
            dispatcher.UnhandledException += OnDispatcherUnhandledException;
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            onUnhandledException(e.Exception);
        }
    }
}
