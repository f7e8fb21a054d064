using System;
using Elvera.Common.Batteries.Events;
using Elvera.Desktop.Main.UserInterface.Fluid.ViewModels;
using Elvera.UI.Common.Views;
using LanguageExt;

namespace Elvera.Desktop.Main.UserInterface.Fluid
{
    /// <summary>
    /// The transparent window over the attached field: it draws the highlight groups and tells
    /// where the pointer goes over them.
    /// </summary>
    public interface IFluidWindow
    {
        event Event<Option<HighlightGroupBaseViewModel>, IHighlightBoxView, IHighlightBoxView> AlertMouseEnter;

        event Event<Option<HighlightGroupBaseViewModel>> AlertMouseLeave;

        event Event<HighlightGroupAlertViewModel> AlertMouseClick;

        event Action TouchTypistHintMouseEnter;

        event Action TouchTypistHintMouseLeave;

        void Show();

        void Hide();
    }
}
