using System;
using System.Drawing;
using System.Windows.Forms;
using Elvera.Desktop.Main.UserInterface.IconMenu;

namespace Elvera.Desktop.Program
{
    /// <summary>
    /// The app's icon in the notification area, with the icon menu's items; titles and check marks
    /// are read again each time the menu opens.
    /// </summary>
    internal sealed class NotificationIcon : IDisposable
    {
        private readonly NotifyIcon _icon;

        public NotificationIcon(IconMenu menu)
        {
            var strip = new ContextMenuStrip();
            foreach (var item in menu.Items)
            {
                var menuItem = new ToolStripMenuItem();
                menuItem.Click += (_, _) => item.Click();
                strip.Items.Add(menuItem);
                strip.Opening += (_, _) =>
                {
                    menuItem.Text = item.Title();
                    menuItem.Checked = item.IsChecked();
                    menuItem.Enabled = item.IsEnabled();
                };
            }

            _icon = new NotifyIcon
            {
                Icon = SystemIcons.Application,
                Text = "Elvera",
                ContextMenuStrip = strip,
                Visible = true,
            };
        }

        public void Dispose()
        {
            _icon.Visible = false;
            _icon.ContextMenuStrip.Dispose();
            _icon.Dispose();
        }
    }
}
