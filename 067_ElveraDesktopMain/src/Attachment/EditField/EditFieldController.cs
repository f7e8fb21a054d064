using System;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.Common.Logging;
using Elvera.Domain.TextChecking.Editor;
using Elvera.Utils.Automation.UIAutomation;
using Elvera.Utils.Automation.UIAutomation.Extensions;
using LanguageExt;
using UIAutomationClient;

namespace Elvera.Desktop.Attachment.EditField
{
    /// <summary>
    /// A field read and edited over UI Automation: its text through the Text pattern (else the
    /// Value pattern), its edits through the Value pattern. Changes are followed through the text
    /// changed event; calls come on the automation worker thread.
    /// </summary>
    public sealed class EditFieldController : IEditFieldController, IEditFieldText
    {
        private static readonly ILogger _logger = LoggingManager.GetLogger<EditFieldController>();
        private readonly IUIAutomationElement _element;
        private readonly IAutomationContext _automationContext;
        private readonly object _lock = new object();
        private IDisposable _textChangedSubscription;
        private VersionableText _currentText;
        private Option<Range> _selection;
        private TextChangeOrigin _pendingOrigin;

        public EditFieldController(IUIAutomationElement element, IAutomationContext automationContext)
        {
            _element = element;
            _automationContext = automationContext;
            _currentText = new VersionableText(ReadText(), new TextRevision(0), new TextChangeOriginByUser());
            _selection = ReadSelection();
        }

        public event Event<VersionableText> TextChanged;

        public event Event SelectionChanged;

        public IEditFieldText Text => this;

        public VersionableText CurrentText
        {
            get
            {
                lock (_lock)
                {
                    return _currentText;
                }
            }
        }

        public Option<Range> Selection => _selection;

        public void Start()
        {
            _textChangedSubscription = _element.AddAutomationEventHandler(_automationContext, TreeScope.TreeScope_Element,
                UIA_EventIds.UIA_Text_TextChangedEventId, null, (_, _) => OnTextChanged());
        }

        public bool Replace(Range range, string replacement, TextChangeOrigin origin = null)
        {
            var text = CurrentText.Value;
            if (range.Start < 0 || range.End > text.Length || range.Start > range.End)
            {
                return false;
            }

            var valuePattern = _element.GetCurrentPattern<IUIAutomationValuePattern>();
            if (valuePattern == null)
            {
                return false;
            }

            try
            {
                _pendingOrigin = origin;
                valuePattern.SetValue(text.Substring(0, range.Start) + replacement + text.Substring(range.End));
                return true;
            }
            catch (Exception e)
            {
                _logger.Warn(e, "The field refused the edit");
                return false;
            }
        }

        public bool Select(Range range)
        {
            var textPattern = _element.GetCurrentPattern<IUIAutomationTextPattern>();
            if (textPattern == null || range.Start < 0 || range.End > CurrentText.Value.Length)
            {
                return false;
            }

            textPattern.GetTextRangeDeprecated(range.Start, range.Length).Select();
            _selection = range;
            SelectionChanged?.Invoke();
            return true;
        }

        public System.Windows.Rect Bounds
        {
            get
            {
                var rect = _element.CurrentBoundingRectangle;
                return new System.Windows.Rect(rect.left, rect.top, Math.Max(0, rect.right - rect.left), Math.Max(0, rect.bottom - rect.top));
            }
        }

        public System.Collections.Generic.IReadOnlyList<System.Windows.Rect> GetTextBounds(Range range)
        {
            var textPattern = _element.GetCurrentPattern<IUIAutomationTextPattern>();
            if (textPattern == null)
            {
                return new System.Windows.Rect[0];
            }

            return textPattern.GetTextRangeDeprecated(range.Start, range.Length).GetBoundingRects()
                .ConvertAll(rect => new System.Windows.Rect(rect.left, rect.top, Math.Max(0, rect.right - rect.left), Math.Max(0, rect.bottom - rect.top)));
        }

        public void Dispose()
        {
            _textChangedSubscription?.Dispose();
            _textChangedSubscription = null;
        }

        private void OnTextChanged()
        {
            VersionableText changed;
            lock (_lock)
            {
                var text = ReadText();
                if (text == _currentText.Value)
                {
                    return;
                }

                _currentText = new VersionableText(text, new TextRevision(_currentText.Revision.Version + 1),
                    _pendingOrigin ?? new TextChangeOriginByUser());
                _pendingOrigin = null;
                changed = _currentText;
            }

            _selection = ReadSelection();
            TextChanged?.Invoke(changed);
            SelectionChanged?.Invoke();
        }

        private string ReadText()
        {
            var textPattern = _element.GetCurrentPattern<IUIAutomationTextPattern>();
            if (textPattern != null)
            {
                return textPattern.DocumentRange.GetText() ?? "";
            }

            return _element.GetCurrentPattern<IUIAutomationValuePattern>()?.CurrentValue ?? "";
        }

        private Option<Range> ReadSelection()
        {
            var textPattern = _element.GetCurrentPattern<IUIAutomationTextPattern>();
            var selection = textPattern?.GetSelection();
            if (selection == null || selection.Length == 0)
            {
                return Option<Range>.None;
            }

            var document = textPattern.DocumentRange;
            var range = selection.GetElement(0);
            var start = document.Clone();
            start.MoveEndpointByRange(TextPatternRangeEndpoint.TextPatternRangeEndpoint_End, range,
                TextPatternRangeEndpoint.TextPatternRangeEndpoint_Start);
            var startOffset = start.GetText().Length;
            return new Range(startOffset, startOffset + range.GetText().Length);
        }
    }
}
