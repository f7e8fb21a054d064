using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Elvera.Desktop.Main.UserInterface.InlineCard;
using Elvera.UI.Classic.InlineCard;
using Elvera.UI.Classic.InlineCard.ViewModels;

namespace Elvera.Desktop.Main.UserInterface.Windows
{
    /// <summary>
    /// A borderless window that shows one card at the place its view model gives.
    /// </summary>
    public class CardWindow : Window, ICardWindow
    {
        public CardWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            var content = new ContentControl();
            content.SetBinding(ContentControl.ContentProperty, new Binding(nameof(CardWindowViewModel.CardContentViewModel)));
            content.Resources.Add(new DataTemplateKey(typeof(InlineAlertCardViewModel)),
                new DataTemplate(typeof(InlineAlertCardViewModel)) { VisualTree = new FrameworkElementFactory(typeof(InlineAlertCardView)) });
            content.Resources.Add(new DataTemplateKey(typeof(TouchTypistViewModel)),
                new DataTemplate(typeof(TouchTypistViewModel)) { VisualTree = new FrameworkElementFactory(typeof(TouchTypistCardView)) });
            Content = content;
            SetBinding(LeftProperty, new Binding("Location.X"));
            SetBinding(TopProperty, new Binding("Location.Y"));
        }

        public Task ShowAnimated()
        {
            Show();
            return Task.CompletedTask;
        }

        public void CloseAnimated() => Close();
    }
}
