using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.Fluid.ViewModels
{
    /// <summary>
    /// A group of boxes drawn over the attached field's text: the rectangles of its text, in the
    /// overlay window's scale, and whether the pointer is over it.
    /// </summary>
    public abstract class HighlightGroupBaseViewModel : ViewModelBase
    {
        private bool _isHighlighted;

        protected HighlightGroupBaseViewModel()
        {
            ScaledRectangles = new ObservableCollection<Rect>();
            ScaledRectangles.CollectionChanged += OnRectangleCollectionChanged;
        }

        public ObservableCollection<Rect> ScaledRectangles { get; }

        public bool IsHighlighted
        {
            get => _isHighlighted;
            set => SetProperty(ref _isHighlighted, value);
        }

        /// <summary>
        /// Puts the group's rectangles in place of the ones it had.
        /// </summary>
        public void SetRectangles(System.Collections.Generic.IEnumerable<Rect> rectangles)
        {
            ScaledRectangles.Clear();
            foreach (var rectangle in rectangles)
            {
                ScaledRectangles.Add(rectangle);
            }
        }

        protected virtual void OnRectangleCollectionChanged(object? sender, NotifyCollectionChangedEventArgs args)
        {
        }
    }
}
