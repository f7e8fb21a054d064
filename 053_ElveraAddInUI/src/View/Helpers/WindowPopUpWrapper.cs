using System;
using System.Windows;

namespace Elvera.AddIn.UI.View.Helpers
{
    /// <summary>
    /// One pop-up window of the add-in: created by its factory when it is first shown, shown and
    /// brought to the front on each ShowAndActivate while it is open, and created again once it has
    /// been closed. With an apartment the window lives on the apartment's thread, else on the
    /// calling (host UI) thread.
    /// </summary>
    public class WindowPopUpWrapper<T> where T : Window
    {
        private readonly Func<T> factory;
        private readonly WpfApartment apartment;
        private T window;

        public WindowPopUpWrapper()
            : this(Activator.CreateInstance<T>, null)
        {
        }

        public WindowPopUpWrapper(Func<T> factory, WpfApartment apartment)
        {
            this.factory = factory;
            this.apartment = apartment;
        }

        /// <summary>The window while it is open, else null.</summary>
        public T Window => window;

        /// <summary>
        /// Shows the window (creating it when none is open), runs <paramref name="setup"/> on it before
        /// it shows, and activates it. A modal window is shown as a dialog: the call returns when it closes.
        /// </summary>
        public void ShowAndActivate(Action<T> setup = null, bool modal = false) => Run(() =>
        {
            var current = window ?? Create();

            setup?.Invoke(current);

            if (modal && !current.IsVisible)
            {
                current.ShowDialog();
                return;
            }

            current.Show();
            if (current.WindowState == WindowState.Minimized)
            {
                current.WindowState = WindowState.Normal;
            }

            current.Activate();
        });

        /// <summary>Closes the window if it is open.</summary>
        public void Close() => Run(() => window?.Close());

        private T Create()
        {
            var created = factory();
            created.Closed += (s, e) =>
            {
                if (ReferenceEquals(window, created))
                {
                    window = null;
                }
            };

            window = created;
            return created;
        }

        private void Run(Action action)
        {
            if (apartment == null)
            {
                action();
            }
            else
            {
                apartment.Invoke(action);
            }
        }
    }
}
