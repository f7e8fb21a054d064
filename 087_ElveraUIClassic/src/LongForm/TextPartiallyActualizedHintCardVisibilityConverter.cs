/*
 * Turns a hint view model into a WPF Visibility, so that of two cards bound to the same hint only
 * the one matching its hint type shows. The two static presets cover the OneNote and Word cards,
 * and other instances can set both visibilities freely.
 */
using System;
using System.Globalization;
using System.Windows;
using Elvera.UI.Classic.Common.Converters;
using Elvera.UI.Classic.LongForm.ViewModels;

namespace Elvera.UI.Classic.LongForm
{
    internal class TextPartiallyActualizedHintCardVisibilityConverter : ValueConverter<TextPartiallyActualizedHintViewModel, Visibility> {
        /// <summary>
        /// For a Word hint this preset returns Collapsed; for a OneNote hint it returns Visible.
        /// </summary>
        public static TextPartiallyActualizedHintCardVisibilityConverter ShowForOneNote { get; } = new TextPartiallyActualizedHintCardVisibilityConverter {
            OneNoteVisibility = Visibility.Visible,
            WordVisibility = Visibility.Collapsed
        };
        public static TextPartiallyActualizedHintCardVisibilityConverter ShowForWord { get; } = new TextPartiallyActualizedHintCardVisibilityConverter {
            OneNoteVisibility = Visibility.Collapsed,
            WordVisibility = Visibility.Visible
        };

        public Visibility OneNoteVisibility { get; set; }
        public Visibility WordVisibility { get; set; }

        public override Visibility Convert(
            TextPartiallyActualizedHintViewModel value,
            Type targetType,
            object parameter,
            CultureInfo culture
        ) {
            // A null hint hides the card in both presets and in any custom instance.
            if (value == null)
                return Visibility.Collapsed;
            switch (value.HintType) {
                case TextPartiallyActualizedHintType.Word: return WordVisibility;
                // OneNote and any value cast outside the enum fall through to OneNoteVisibility.
                default: return OneNoteVisibility;
            }
        }

        /// <summary>
        /// One-way only: binding back from Visibility throws.
        /// </summary>
        public override TextPartiallyActualizedHintViewModel ConvertBack(
            Visibility value,
            Type targetType,
            object parameter,
            CultureInfo culture
        ) => throw new NotSupportedException();
    }
}
