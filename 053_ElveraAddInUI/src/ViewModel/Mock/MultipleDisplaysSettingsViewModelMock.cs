/*
 * Fixed multiple-display settings: it names the application, offers both display options with
 * separate display selected, and marks the section visible.
 */
using System;
using System.Collections.Generic;
using Elvera.AddIn.Interfaces.ViewModels;

namespace Elvera.AddIn.UI.ViewModel.Mock
{
    public class MultipleDisplaysSettingsViewModelMock : ReactiveUI.ReactiveObject, IMultipleDisplaysSettingsViewModel
    {
        public MultipleDisplaysSettingsViewModelMock()
        {
            this.ApplicationName = "Outlook";
            CurrentOption = MultipleDisplayOption.SeparateDisplay;

            Options = new List<MultipleDisplayOption>
            {
                MultipleDisplayOption.Span,
                MultipleDisplayOption.SeparateDisplay
            };

            IsMultipleDisplaySettingsVisible = true;
        }

        public string ApplicationName { get; }
        /// <summary>
        /// CurrentOption is a plain auto-property, so a set raises no ReactiveObject change
        /// notification even though bindings may write to it.
        /// </summary>
        public MultipleDisplayOption CurrentOption { get; set; }
        public IList<MultipleDisplayOption> Options { get; }
        public bool IsMultipleDisplaySettingsVisible { get; }
    }
}
