/*
 * Backs a dismissible hint about a processing limit, built from a limit value and its dimension.
 * The message is fixed at construction, with a OneNote or a Word wording chosen by toast type.
 * Visibility follows the processing info's limit flag through an event subscription held in a
 * dispose bag. Acknowledging drops that subscription, raises Acknowledged and hides the toast, and
 * the link command opens a resource URI in the browser.
 */
using Elvera.Branding;
using Elvera.Common.Batteries.Events;
using Elvera.UI.Classic.Properties;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils;
using Elvera.Utils.Disposable;
using System;

namespace Elvera.UI.Classic.LongForm.ViewModels
{
    public class DocumentRangeToastViewModel : ViewModelBase, System.IDisposable
    {
        private readonly IDocumentRangeProcessingInfo _documentRangeProcessingInfo;
        private readonly IWebHelper _webHelper;
        private readonly DisposeBag _disposeBag;

        private System.Windows.Input.ICommand _acknowledgeCommand;
        private System.Windows.Input.ICommand _openLinkCommand;
        private bool _isVisible;

        public DocumentRangeToastViewModel(
            int limit,
            string limitDimension,
            IDocumentRangeProcessingInfo documentRangeProcessingInfo,
            DocumentRangeToastType hintType,
            IWebHelper webHelper,
            IBrand brand)
        {
            _disposeBag = new DisposeBag();
            HintType = hintType;
            CanLearnMore = true;
            // OneNote wording takes the limit and its dimension (for example 20 and a unit
            // string), and every other type also passes the brand's product name as the first
            // format argument.
            Text = hintType == DocumentRangeToastType.OneNote
                ? string.Format(Resources.Card_TextPartiallyActualizedOneNoteHint_Text, limit, limitDimension)
                : string.Format(Resources.Card_TextPartiallyActualizedWordHint_Text, brand.ProductName, limit, limitDimension);
            _documentRangeProcessingInfo = documentRangeProcessingInfo;
            // Initial visibility copies the limit flag, and the handler below keeps it in step
            // afterwards.
            IsVisible = _documentRangeProcessingInfo.IsLimitEnabled;
            _documentRangeProcessingInfo.IsLimitEnabledChanged += OnIsLimitEnabledChanged;
            _disposeBag.Add(Disposable.Create(() =>
            {
                _documentRangeProcessingInfo.IsLimitEnabledChanged -= OnIsLimitEnabledChanged;
            }));
            _webHelper = webHelper;
        }
        
        public event Event Acknowledged;
        
        public System.Windows.Input.ICommand AcknowledgeCommand => GetCommand(ref _acknowledgeCommand, AcknowledgeCommandExecute);

        public System.Windows.Input.ICommand OpenLinkCommand => GetCommand(ref _openLinkCommand, OpenLinkCommandExecute);

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public DocumentRangeToastType HintType { get; }
        public bool CanLearnMore { get; }

        public string Text { get; }

        private void AcknowledgeCommandExecute()
        {
            // Disposing the bag first means later limit changes cannot show the toast again after
            // the user dismisses it.
            _disposeBag.Dispose();
            Acknowledged?.Invoke();
            IsVisible = false;
        }

        private void OpenLinkCommandExecute()
        {
            // new Uri throws UriFormatException if the resource string is not a valid absolute
            // URI.
            _webHelper.OpenUriInBrowser(new Uri(Resources.Card_Offline_Steps_Link));
        }
        
        private void OnIsLimitEnabledChanged(bool isLimitEnabled)
        {
            IsVisible = isLimitEnabled;
        }

        public void Dispose()
        {
            _disposeBag.Dispose();
        }
    }
}
