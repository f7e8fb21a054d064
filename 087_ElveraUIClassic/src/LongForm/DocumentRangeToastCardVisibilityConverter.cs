/*
 * Turns a document-range toast view model into a Visibility based on its hint type. A null value
 * gives Collapsed, a Word hint gives WordVisibility, and any other hint gives OneNoteVisibility.
 * The two static presets set those values the opposite way round, so Word and non-Word hints show
 * different cards. Conversion only works one way.
 */
using System;
using System.Globalization;
using System.Windows;
using Elvera.UI.Classic.Common.Converters;
using Elvera.UI.Classic.LongForm.ViewModels;

namespace Elvera.UI.Classic.LongForm
{
    internal class DocumentRangeToastCardVisibilityConverter : ValueConverter<DocumentRangeToastViewModel, Visibility>
    {
        public Visibility OneNoteVisibility { get; set; }

        public Visibility WordVisibility { get; set; }

        public override Visibility Convert(DocumentRangeToastViewModel? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return Visibility.Collapsed;
            }

            // Any hint type other than Word, not just OneNote, takes OneNoteVisibility.
            return value!.HintType != DocumentRangeToastType.Word
                ? OneNoteVisibility
                : WordVisibility;
        }

        public override DocumentRangeToastViewModel ConvertBack(Visibility value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting a Visibility back to a view model is not supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Visible for every non-Word hint and collapsed for Word; a null value still collapses.
        /// </summary>
        public static DocumentRangeToastCardVisibilityConverter ShowForOneNote { get; } = new DocumentRangeToastCardVisibilityConverter {
            OneNoteVisibility = Visibility.Visible,
            WordVisibility = Visibility.Collapsed
        };

        public static DocumentRangeToastCardVisibilityConverter ShowForWord { get; } = new DocumentRangeToastCardVisibilityConverter {
            OneNoteVisibility = Visibility.Collapsed,
            WordVisibility = Visibility.Visible
        };
    }
}
