/*
 * Holds one framework element as content, stored through the base SetProperty; the class adds
 * nothing beyond that property.
 */
using System.Windows;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class PerformanceScoreCardViewModel : ViewModelBase
    {
        private FrameworkElement _content;

        public FrameworkElement Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }
    }
}
