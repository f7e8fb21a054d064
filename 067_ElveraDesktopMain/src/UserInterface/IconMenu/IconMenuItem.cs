using System;

namespace Elvera.Desktop.Main.UserInterface.IconMenu
{
    /// <summary>
    /// One entry of the notification-area icon's menu: its title (read each time the menu opens),
    /// whether it shows a check mark, and what a click does.
    /// </summary>
    public sealed class IconMenuItem
    {
        public IconMenuItem(Func<string> title, Action click, Func<bool> isChecked = null, Func<bool> isEnabled = null)
        {
            Title = title;
            Click = click;
            IsChecked = isChecked ?? (() => false);
            IsEnabled = isEnabled ?? (() => true);
        }

        public Func<string> Title { get; }

        public Action Click { get; }

        public Func<bool> IsChecked { get; }

        public Func<bool> IsEnabled { get; }
    }
}
