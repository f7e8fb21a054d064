using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Main.UserInterface.FloatingButton;
using Elvera.Desktop.Main.UserInterface.Fluid;
using Elvera.Desktop.Main.UserInterface.Fluid.TouchTypist;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.UI.Common.Views;
using LanguageExt;

namespace Elvera.Desktop.Main.UserInterface.Windows
{
    /// <summary>
    /// The transparent window over the attached field: it underlines each highlight group's
    /// rectangles and tells when the pointer enters, leaves or clicks them; the G button stands in
    /// its bottom right corner.
    /// </summary>
    public class FluidWindow : Window, IFluidWindow
    {
        private readonly IFluidWindowViewModel _viewModel;
        private readonly Canvas _canvas = new Canvas();

        public FluidWindow(IFluidWindowViewModel viewModel)
        {
            _viewModel = viewModel;
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            var gButton = new ActiveGButtonView { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Bottom };
            gButton.SetBinding(DataContextProperty, new Binding(nameof(IFluidWindowViewModel.ActiveGButtonViewModel)) { Source = viewModel });
            Content = new Grid { Children = { _canvas, gButton } };
            _viewModel.HighlightOverlayViewModel.Groups.CollectionChanged += OnGroupsChanged;
            if (_viewModel is INotifyPropertyChanged changing)
            {
                changing.PropertyChanged += (_, args) =>
                {
                    if (args.PropertyName == nameof(IFluidWindowViewModel.Bounds))
                    {
                        Place();
                    }
                };
            }
        }

        public event Event<Option<HighlightGroupBaseViewModel>, IHighlightBoxView, IHighlightBoxView> AlertMouseEnter;

        public event Event<Option<HighlightGroupBaseViewModel>> AlertMouseLeave;

        public event Event<HighlightGroupAlertViewModel> AlertMouseClick;

        public event Action TouchTypistHintMouseEnter;

        public event Action TouchTypistHintMouseLeave;

        private void Place()
        {
            var bounds = _viewModel.Bounds;
            if (!bounds.IsEmpty)
            {
                Left = bounds.Left;
                Top = bounds.Top;
                Width = bounds.Width;
                Height = bounds.Height;
            }
        }

        private void OnGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Place();
            _canvas.Children.Clear();
            foreach (var group in _viewModel.HighlightOverlayViewModel.Groups.ToList())
            {
                foreach (var rect in group.ScaledRectangles)
                {
                    var box = group is TouchTypistHintViewModel ? HintContent(group, rect) : (FrameworkElement)new HighlightBox(group, rect);
                    box.MouseEnter += (_, _) =>
                    {
                        if (group is TouchTypistHintViewModel)
                        {
                            TouchTypistHintMouseEnter?.Invoke();
                        }

                        AlertMouseEnter?.Invoke(Option<HighlightGroupBaseViewModel>.Some(group), (IHighlightBoxView)box, (IHighlightBoxView)box);
                    };
                    box.MouseLeave += (_, _) =>
                    {
                        if (group is TouchTypistHintViewModel)
                        {
                            TouchTypistHintMouseLeave?.Invoke();
                        }

                        AlertMouseLeave?.Invoke(Option<HighlightGroupBaseViewModel>.Some(group));
                    };
                    box.MouseLeftButtonUp += (_, _) =>
                    {
                        if (group is HighlightGroupAlertViewModel alertGroup)
                        {
                            AlertMouseClick?.Invoke(alertGroup);
                        }
                    };
                    _canvas.Children.Add(box);
                }
            }
        }

        /// <summary>
        /// The touch typist's hint, at its rectangle.
        /// </summary>
        private static FrameworkElement HintContent(HighlightGroupBaseViewModel hint, Rect rect)
        {
            var content = new TouchTypistHintContent { DataContext = hint, MinWidth = rect.Width, MinHeight = rect.Height };
            Canvas.SetLeft(content, rect.Left);
            Canvas.SetTop(content, rect.Top);
            return content;
        }

        /// <summary>
        /// One rectangle of a group, underlined.
        /// </summary>
        private sealed class HighlightBox : Border, IHighlightBoxView
        {
            public HighlightBox(HighlightGroupBaseViewModel group, Rect rect)
            {
                Width = rect.Width;
                Height = rect.Height;
                Canvas.SetLeft(this, rect.Left);
                Canvas.SetTop(this, rect.Top);
                Background = Brushes.Transparent;
                BorderBrush = group is HighlightGroupAlertViewModel ? Brushes.Red : Brushes.Green;
                BorderThickness = new Thickness(0, 0, 0, 2);
            }
        }
    }
}
