/*
 * Represents one suggestion among several alternatives in a transform. It shows the given
 * operations and keeps its position in Index along with a checked state. Its command reports its
 * own suggestion to listeners.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;
using Elvera.UI.Classic.RevisionPopup.ViewModels.Transform;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels
{
    public class MultipleSuggestionViewModel : TransformPartViewModel
    {
        private bool _isChecked;

        public MultipleSuggestionViewModel(Suggestion suggestion, List<QuillOperation> shownOperations, int index)
            : base(shownOperations, TransformPartType.None)
        {
            Suggestion = suggestion;
            // The command ignores its parameter and raises OnSuggestionSelected with the
            // suggestion captured here; with no subscriber nothing happens.
            SuggestionCommand = new ActionCommand(obj => OnSuggestionSelected?.Invoke(suggestion));
            Index = index;
        }

        public event Action<Suggestion> OnSuggestionSelected;

        public Suggestion Suggestion { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                SetProperty(ref _isChecked, value);
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public ICommand SuggestionCommand { get; }

        public int Index { get; }
    }
}
