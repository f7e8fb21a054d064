using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.Snippets;
using Elvera.UI.Classic.RevisionPopup.Controls;
using Elvera.UI.Classic.Cheetah;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Main.UserInterface.Windows
{
    /// <summary>
    /// The assistant's window: it shows what its view model holds (the card area plays each card's
    /// transition), and is shown and hidden as the view model asks.
    /// </summary>
    public class AssistantWindow : Window, IAssistantWindowBase
    {
        private readonly AssistantWindowViewModel _viewModel;

        public AssistantWindow(AssistantWindowViewModel viewModel)
        {
            _viewModel = viewModel;
            DataContext = viewModel;
            Width = 400;
            Height = 600;
            Topmost = true;
            ShowInTaskbar = false;
            Title = "Elvera";
            var content = new ContentControl();
            content.SetBinding(ContentControl.ContentProperty, new Binding(nameof(AssistantWindowViewModel.AssistantContent)));
            var cards = new DataTemplate(typeof(RevisionViewModel)) { VisualTree = new FrameworkElementFactory(typeof(TransitionControl)) };
            cards.VisualTree.SetBinding(TransitionControl.TransitionArgsProperty, new Binding(nameof(RevisionViewModel.TransitionArgs)));
            content.Resources.Add(new DataTemplateKey(typeof(RevisionViewModel)), cards);
            content.Resources.Add(new DataTemplateKey(typeof(SnippetsViewModel)),
                new DataTemplate(typeof(SnippetsViewModel)) { VisualTree = new FrameworkElementFactory(typeof(SnippetsView)) });
            content.Resources.Add(new DataTemplateKey(typeof(CheetahAssistantCardViewModel)),
                new DataTemplate(typeof(CheetahAssistantCardViewModel)) { VisualTree = new FrameworkElementFactory(typeof(CheetahAssistantCard)) });
            content.Resources.Add(new DataTemplateKey(typeof(CheetahVoiceCardViewModel)),
                new DataTemplate(typeof(CheetahVoiceCardViewModel)) { VisualTree = new FrameworkElementFactory(typeof(CheetahVoiceCard)) });
            Content = content;
            _viewModel.PropertyChanged += (_, args) =>
            {
                if (args.PropertyName == nameof(AssistantWindowViewModel.IsOpen))
                {
                    if (_viewModel.IsOpen)
                    {
                        Show();
                        _viewModel.OnOpened();
                    }
                    else
                    {
                        Hide();
                    }
                }
            };
            Closing += (_, args) =>
            {
                args.Cancel = true;
                _viewModel.HideAssistantPopup();
            };
        }

        public void MakeActive() => Activate();

        public Option<DependencyObject> GetMaybeCheetahPromptTextBox() => FindInCheetahCard("PromptTextBox");

        public Option<DependencyObject> GetMaybeCheetahInitialSuggestedActionsControl() => FindInCheetahCard("InitialSuggestedActions");

        public Option<DependencyObject> GetMaybeCheetahSuggestedActionsControl() => FindInCheetahCard("SuggestedActions");

        public Option<DependencyObject> GetMaybePlagiarismButton() => Option<DependencyObject>.None;

        /// <summary>
        /// The AI writing card's control of that name, while the window shows it.
        /// </summary>
        private Option<DependencyObject> FindInCheetahCard(string name) =>
            Optional(FindCard(this)).Bind(card => Optional(card.FindName(name) as FrameworkElement))
                .Filter(element => element.IsVisible).Map(element => (DependencyObject)element);

        private static CheetahAssistantCard FindCard(DependencyObject parent)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var card = child as CheetahAssistantCard ?? FindCard(child);
                if (card != null)
                {
                    return card;
                }
            }

            return null;
        }
    }
}
