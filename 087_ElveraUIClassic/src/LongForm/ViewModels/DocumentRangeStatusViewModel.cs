/*
 * Drives a status line saying that only a page range of the document was processed. The
 * constructor subscribes to the processing info's limit and range-mode events, records their
 * removal in a dispose bag so Dispose detaches this view model, and then applies the initial mode.
 * A mode change recomputes both Text and IsVisible, while a limit change only toggles IsVisible.
 */
using Elvera.Common.Data;
using Elvera.Domain.TextChecking.Editor;
using Elvera.UI.Classic.Properties;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils.Disposable;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class DocumentRangeStatusViewModel : ViewModelBase, System.IDisposable
    {
        private readonly IDocumentRangeProcessingInfo _rangeProcessingInfo;
        private readonly DisposeBag _disposeBag;

        private string _text;
        private bool _isVisible;

        public DocumentRangeStatusViewModel(IDocumentRangeProcessingInfo rangeProcessingInfo, DocumentRangeMode initialMode)
        {
            _disposeBag = new DisposeBag();
            _rangeProcessingInfo = rangeProcessingInfo;
            _rangeProcessingInfo.IsLimitEnabledChanged += OnIsLimitEnabledChanged;
            _rangeProcessingInfo.DocumentRangeModeChanged += OnDocumentRangeModeChanged;
            // Unsubscribing through the bag stops the processing info from calling into this view
            // model after Dispose.
            _disposeBag.Add(Disposable.Create(
                () =>
                {
                    _rangeProcessingInfo.IsLimitEnabledChanged -= OnIsLimitEnabledChanged;
                    _rangeProcessingInfo.DocumentRangeModeChanged -= OnDocumentRangeModeChanged;
                }));
            UpdateFromMode(initialMode);
        }

        public string Text
        {
            get { return _text; }
            private set { SetProperty(ref _text, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            private set { SetProperty(ref _isVisible, value); }
        }

        public void Dispose()
        {
            _disposeBag.Dispose();
        }

        private void OnDocumentRangeModeChanged(DocumentRangeMode mode)
        {
            UpdateFromMode(mode);
        }

        private void UpdateFromMode(DocumentRangeMode mode)
        {
            // A mode with a page range formats its Start and End (say 3 and 7) into the resource
            // string and is visible only while the limit is enabled; a mode without one hides the
            // line and clears Text.
            mode.TryGetPageRange().Match(
                pageRange =>
                {
                    IsVisible = _rangeProcessingInfo.IsLimitEnabled;
                    Text = string.Format(Resources.Card_TextPartiallyActualizedStatus_Text, pageRange.Start, pageRange.End);
                },
                () =>
                {
                    IsVisible = false;
                    Text = string.Empty;
                });
        }

        private void OnIsLimitEnabledChanged(bool isLimitEnabled)
        {
            // Reads the current property rather than the argument, and Text keeps whatever the
            // last mode update set.
            IsVisible = _rangeProcessingInfo.IsLimitEnabled;
        }
    }
}
