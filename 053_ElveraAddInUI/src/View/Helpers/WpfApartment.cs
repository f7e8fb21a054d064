using System;
using System.Threading;
using System.Windows.Threading;

namespace Elvera.AddIn.UI.View.Helpers
{
    /// <summary>
    /// A thread of its own (single-threaded apartment) that runs a WPF dispatcher, for windows that
    /// must not wait on the host's UI thread. Dispose shuts the dispatcher down and ends the thread.
    /// </summary>
    public class WpfApartment : IDisposable
    {
        private readonly Thread thread;

        public WpfApartment()
        {
            using (var started = new ManualResetEventSlim())
            {
                thread = new Thread(() =>
                {
                    Dispatcher = Dispatcher.CurrentDispatcher;
                    started.Set();
                    Dispatcher.Run();
                })
                {
                    IsBackground = true,
                    Name = nameof(WpfApartment)
                };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                started.Wait();
            }
        }

        public Dispatcher Dispatcher { get; private set; }

        public void Invoke(Action action) => Dispatcher.Invoke(action);

        public void Dispose()
        {
            if (!Dispatcher.HasShutdownStarted)
            {
                Dispatcher.InvokeShutdown();
            }
        }
    }
}
