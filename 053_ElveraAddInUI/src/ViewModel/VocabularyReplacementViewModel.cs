/*
 * Wraps a ReplacementInfo as the replacement view model for a card, showing only the new text.
 * NewText and ReplacementText both read the wrapped ReplacementText on each get, while the flags
 * and visibilities are fixed so the replaceable old text and the arrow stay collapsed.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Elvera.AddIn.Interfaces;
using ReactiveUI;

namespace Elvera.AddIn.UI.ViewModel
{
    public class VocabularyReplacementViewModel : ReactiveObject, IReplacementViewModel
            {
        private readonly ReplacementInfo replacement;

        public VocabularyReplacementViewModel(ReplacementInfo replacement, CardViewModel cardViewModel)
        {
            this.replacement = replacement;
            CardViewModel = cardViewModel;
        }

        public ICardViewModel CardViewModel { get; }

        public string NewText => replacement.ReplacementText;

        public string ReplacementText => replacement.ReplacementText;

        public bool ReplacementIsVisible => true;

        public bool NewTextEmphasis => true;

        public Visibility ReplaceableVisibility => Visibility.Collapsed;

        public Visibility ArrowVisibility => Visibility.Collapsed;

        public bool OldTextIsShort => false;

        /// <summary>
        /// These four setters are private and nothing here assigns them, so Prefix, Suffix and
        /// OldText stay null and OldTextEmphasis stays false.
        /// </summary>
        public string Suffix { get; private set; }

        public string Prefix { get; private set; }

        public string OldText { get; private set; }

        public bool OldTextEmphasis { get; private set; }
    }
}
