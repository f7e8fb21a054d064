/*
 * Builds the alert card for a text alert with one or more suggestions. Each suggestion with a
 * non-empty replacement part becomes a choice, the first is preselected, and the preview shows the
 * selected suggestion's formatted operations between slices of the current text. Choosing another
 * option calls OnSuggestionSelected, which updates SelectedSuggestion and rebuilds SuggestionText;
 * accepting raises Accepted with the current selection. Tone cards also start an asynchronous
 * download of their emoji icon, and a continuation writes back its result or failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;
using Elvera.UI.Classic.Common.Formatting;
using Elvera.UI.Classic.Common.Utils;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Common.Utils;
using Elvera.UI.Common.Utils.Assets;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels {
    public class RevisionAlertCardViewModel : AlertCardViewModel {
        /// <summary>
        /// Characters allowed per context word; the character limit for context is the word count
        /// times this.
        /// </summary>
        private const int _wordLengthTreshold = 20;
        private static readonly ILogger _logger = LoggingManager.GetLogger<RevisionAlertCardViewModel>();

        private readonly IAssetManager _assetManager;
        private readonly string _currentText;
        private Inline _suggestionText;

        #region Constructors

        public RevisionAlertCardViewModel(IAssetManager assetManager, TextAlert alert, string currentText)
            : base(alert, AcceptButtonStyle.RevisionAlertCard) {
            NotifyPropertyChanged(nameof(SuggestionText)); // The property is not valid until its value is determined

            _assetManager = assetManager;
            _currentText = currentText;

            // Set up suggestion choices and selection
            var parts = GetTransformParts(alert.Suggestions);
            // With a single choice, SuggestionChoices stays null and the choice list is hidden.
            if (parts.Count > 1) {
                AreSuggestionsVisible = true;
                SuggestionChoices = parts;
            }

            // When no suggestion has a replacement part, SelectedSuggestion stays null, which
            // hides the accept button and the context and shows the explanation.
            var defaultSuggestion = parts.FirstOrDefault();
            if (defaultSuggestion is not null) {
                SelectedSuggestion = defaultSuggestion.Suggestion;
                defaultSuggestion.IsChecked = true;
                SuggestionText = GetSuggestionText(defaultSuggestion.Suggestion);
            }

            if (IsToneCard && ToneEmoji.Length > 0) {
                var url = EmojiUrlBuilder.GenerateByEmoji(ToneEmoji, _assetManager.AssetsBaseUrl);
                var task = _assetManager.AddImageSourceFromUrlAsTask(url);
                // Reading Result rethrows the exception of a failed download, and the catch turns
                // it into the error flag and a warning.
                task.ContinueWith(taskResult => {
                    try {
                        CardIcon = taskResult.Result;
                        IsCardIconDownloadError = false;
                    } catch (Exception e) {
                        IsCardIconDownloadError = true;
                        _logger.Warn(e, "Download tone emoji icon for card title. Fail.");
                    }
                });
            }
        }

        #endregion

        #region Properties

        public event Event<Suggestion> Accepted;
        public bool AreSuggestionsVisible { get; }
        public override bool IsAcceptVisible => base.IsAcceptVisible && SelectedSuggestion is not null;
        public List<MultipleSuggestionViewModel> SuggestionChoices { get; }
        /// <summary>
        /// Plain auto-property: setting it raises no change notification, unlike SuggestionText.
        /// </summary>
        public Suggestion SelectedSuggestion { get; set; }

        public Inline SuggestionText {
            get => _suggestionText;
            set => SetProperty(ref _suggestionText, value);
        }

        #region Visibility

        public override bool IsOutcomeTitle => !IsToneCard;
        public override bool IsContextVisible => SelectedSuggestion is not null;

        public override bool IsExplanationVisible =>
            OutcomeKind == OutcomeKind.MeaningChange || SelectedSuggestion is null;

        #endregion Visibility

        private bool IsToneCard => Model.Fields.Tone.IsSome;
        private string ToneEmoji => Model.Fields.Emoji.IfNone(string.Empty);

        #endregion Properties

        #region Events

        public override void OnAccepted() {
            Accepted?.Invoke(SelectedSuggestion);
        }

        #endregion

        /// <summary>
        /// Index i is the position in the full suggestions list, so skipped suggestions leave gaps
        /// in the indices handed to the choices.
        /// </summary>
        private List<MultipleSuggestionViewModel> GetTransformParts(IReadOnlyList<Suggestion> suggestions) {
            var allParts = new List<MultipleSuggestionViewModel>();
            for (var i = 0; i < suggestions.Count; i++) {
                var suggestion = suggestions[i];
                var (_, rightPart) = TransformParser.ParseSuggestion(suggestion);
                var model = SelectRightPartViewModel(suggestion, rightPart, i);
                if (model is not null) {
                    allParts.Add(model);
                }
            }

            return allParts;
        }

        /// <summary>
        /// A suggestion without a parsed replacement part yields no choice; each choice that is
        /// made has the card subscribed to its selection event.
        /// </summary>
        private MultipleSuggestionViewModel SelectRightPartViewModel(Suggestion suggestion, List<QuillOperation> rightPart, int index) {
            if (rightPart is null || !rightPart.Any()) {
                return null;
            }

            var model = new MultipleSuggestionViewModel(suggestion, rightPart, index);
            model.OnSuggestionSelected += OnSuggestionSelected;
            return model;
        }

        private void OnSuggestionSelected(Suggestion suggestion) {
            SelectedSuggestion = suggestion;
            SuggestionText = GetSuggestionText(SelectedSuggestion);
        }

        /// <summary>
        /// Context counts are in words, and the character cap is the count times 20: four words
        /// give at most 80 characters on each side. Context that is empty or only whitespace is not
        /// added.
        /// </summary>
        private Span GetSuggestionText(Suggestion suggestion) {
            // suggestion transformation could contains extra symbols from its context like ellipsis
            // in such cases we need to strip this extra symbols from suggestion and mark them separately
            (QuillOperation[] alteredOperations, string insertionText, var deletionText) =
                FormattingHelper.RestructureOperationsForPreview(suggestion.Operations);

            var (contextLengthBefore, contextLengthAfter) = GetContextCounts(insertionText, deletionText);

            var res = FormattingHelper.FormatOperations(alteredOperations, true);
            var contextBefore = ContextHelper.GetContextBefore(_currentText,
                suggestion.Range, contextLengthBefore, contextLengthBefore * _wordLengthTreshold);
            if (!string.IsNullOrWhiteSpace(contextBefore)) {
                res.Inlines.InsertBefore(res.Inlines.FirstInline, new Run(contextBefore));
            }

            var contextAfter = ContextHelper.GetContextAfter(_currentText,
                suggestion.Range, contextLengthAfter, contextLengthAfter * _wordLengthTreshold);
            if (!string.IsNullOrWhiteSpace(contextAfter)) {
                res.Inlines.Add(new Run(contextAfter));
            }

            return res;
        }

        /// <summary>
        /// Four words on each side by default; for an insertion that ends a sentence, eight words
        /// before (up to 160 characters) and none after.
        /// </summary>
        private (int before, int after) GetContextCounts(string insertionText, string deletionText) {
            var contextBefore = 4;
            var contextAfter = 4;

            if (ContextHelper.IsEndSentenceInsertionTransform(insertionText)) {
                contextBefore = 8;
                contextAfter = 0;
            }

            return (contextBefore, contextAfter);
        }
    }
}
