/*
 * Backs a paged tour view. SelectedIndex holds the current page and can be set by the view,
 * Previous and Next are its navigation commands, and IsFinishButtonVisible and IsFreemium shape
 * what the view shows.
 */
namespace Elvera.AddIn.Interfaces
{
    using System.ComponentModel;
    using System.Windows.Controls;
    using ReactiveUI;
    using INotifyPropertyChanging = System.ComponentModel.INotifyPropertyChanging;

    public interface IElveraTourViewModel : IViewModel, INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// Takes the view's ScrollViewer, whose scroll position and viewport size are what
        /// VerticalOffset and ViewportHeight describe.
        /// </summary>
        void InitScrollViewer(ScrollViewer scrollViewer);
        string WelcomeTitle { get; }
        string WelcomeDescription { get; }
        string TourLeftTitle { get; }
        int SelectedIndex { get; set; }
        bool IsFinishButtonVisible { get; }
        bool IsWord { get; }
        double VerticalOffset { get; }
        double ViewportHeight { get; }
        ReactiveUI.ReactiveCommand OpenTourUI { get; }
        ReactiveUI.ReactiveCommand Previous { get; }
        ReactiveUI.ReactiveCommand Next { get; }
        bool IsFreemium { get; set; }
    }
}
