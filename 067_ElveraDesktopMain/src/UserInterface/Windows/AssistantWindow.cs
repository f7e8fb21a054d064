using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Elvera.Desktop.Main.UserInterface.Assistant;
using Elvera.Desktop.Main.UserInterface.Assistant.ViewModels;
using Elvera.Desktop.Main.UserInterface.Snippets;
using Elvera.UI.Classic.RevisionPopup.Controls;
using LanguageExt;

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

        public Option<FrameworkElement> GetMaybeCheetahPromptTextBox() => Option<FrameworkElement>.None;

        public Option<FrameworkElement> GetMaybeCheetahInitialSuggestedActionsControl() => Option<FrameworkElement>.None;

        public Option<FrameworkElement> GetMaybeCheetahSuggestedActionsControl() => Option<FrameworkElement>.None;

        public Option<FrameworkElement> GetMaybePlagiarismButton() => Option<FrameworkElement>.None;
    }
}
