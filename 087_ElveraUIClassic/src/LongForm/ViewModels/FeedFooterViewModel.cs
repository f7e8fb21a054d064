/*
 * Holds a single framework element as the footer content and stores changes through the base
 * SetProperty.
 */
using System.Windows;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class FeedFooterViewModel : ViewModelBase
    {
        private FrameworkElement _content;

        public FrameworkElement Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }
    }
}
