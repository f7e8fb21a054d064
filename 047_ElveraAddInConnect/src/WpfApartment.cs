using System;
using System.Threading;
using System.Windows.Threading;

namespace Elvera.AddIn.Connect
{
    /// <summary>
    /// A thread of the add-in's own (STA) that runs a WPF dispatcher, so that windows shown on it
    /// stay responsive while Office's thread is busy. Disposing shuts the dispatcher down.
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
                    Name = "Elvera WPF apartment",
                    IsBackground = true
                };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                started.Wait();
            }
        }

        public Dispatcher Dispatcher { get; private set; }

        public T Invoke<T>(Func<T> func) => Dispatcher.Invoke(func);

        public void BeginInvoke(Action action) => Dispatcher.BeginInvoke(action);

        public void Dispose()
        {
            Dispatcher.InvokeShutdown();
            thread.Join(TimeSpan.FromSeconds(5));
        }
    }
}
