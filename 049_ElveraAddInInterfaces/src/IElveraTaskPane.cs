/*
 * Controls the side task pane. Callers can show, hide or close it, swap its WPF content, point it
 * at another Office window and observe its visibility changes.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Windows;

    public interface IElveraTaskPane
    {
        IObservable<bool> VisibilityChanged { get; }
        bool IsVisible { get; }
        void UpdateOfficeWindow(IOfficeWindow officeWindow);
        void Close();
        void HideIfVisible();
        void ShowIfHidden(bool setMinWidth = false);
        UIElement GetSidebarUi();
        void SetSidebarUi(UIElement addInUi);
        void EnsureMinimumWidth();
    }
}
