using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Documents;
using Elvera.Domain.Models.Transforms;

namespace Elvera.UI.Classic.Common.Formatting {
    /// <summary>
    /// Turns the checking service's texts (explanations and captions with simple HTML markup) and
    /// Quill operations into WPF inlines.
    /// </summary>
    public static class FormattingHelper {
        private static readonly Regex _tag = new Regex(@"<(/?)\s*([a-zA-Z0-9]+)[^>]*?(/?)>", RegexOptions.Compiled);

        /// <summary>
        /// Bold and strong become Strong, i and em Emphasis, br a line break, and a paragraph after
        /// text starts on a new line; other tags are dropped and entities decoded. Null gives an empty
        /// span.
        /// </summary>
        public static Inline FormatExplanation(string explanation) => FormatMarkup(explanation);

        public static Inline FormatCaption(string caption) => FormatMarkup(caption);

        /// <summary>
        /// Inserted text becomes Insertion and deleted text Deletion (their whitespace-only forms for
        /// spaces). Retained text shows only when outputAllOperations is set, so without it a part
        /// shows its change alone. Without highlightChanges the result is the plain new text: inserted
        /// and retained text as runs, deletions left out.
        /// </summary>
        public static Span FormatOperations(QuillOperation[] operations, bool outputAllOperations, bool highlightChanges = true) {
            var span = new Span();
            foreach (var operation in operations) {
                var text = operation.Text ?? string.Empty;
                var isWhitespace = text.Length > 0 && string.IsNullOrWhiteSpace(text);
                switch (operation.Type) {
                    case QuillOperationType.Retain:
                        if (outputAllOperations) {
                            span.Inlines.Add(new Run(text));
                        }
                        break;
                    case QuillOperationType.Insert:
                        span.Inlines.Add(!highlightChanges ? new Run(text)
                            : isWhitespace ? new WhitespaceInsertion(text)
                            : new Insertion(text));
                        break;
                    case QuillOperationType.Delete:
                        if (highlightChanges) {
                            span.Inlines.Add(isWhitespace ? new WhitespaceDeletion(text) : new Deletion(text));
                        }
                        break;
                }
            }

            return span;
        }

        /// <summary>
        /// A transform may carry text of its context (an ellipsis, the neighbouring words) as
        /// retained operations at its ends. These are stripped, so the preview shows its context
        /// from the document instead; the inserted and deleted texts are returned beside the
        /// remaining operations.
        /// </summary>
        public static (QuillOperation[] operations, string insertionText, string deletionText) RestructureOperationsForPreview(
            QuillOperation[] operations) {
            var core = operations
                .SkipWhile(operation => operation.Type == QuillOperationType.Retain)
                .Reverse()
                .SkipWhile(operation => operation.Type == QuillOperationType.Retain)
                .Reverse()
                .ToArray();
            return (core, TextOf(core, QuillOperationType.Insert), TextOf(core, QuillOperationType.Delete));
        }

        private static string TextOf(IEnumerable<QuillOperation> operations, QuillOperationType type) =>
            string.Concat(operations.Where(operation => operation.Type == type).Select(operation => operation.Text));

        private static Span FormatMarkup(string markup) {
            var root = new Span();
            if (string.IsNullOrEmpty(markup)) {
                return root;
            }

            var open = new Stack<Span>();
            open.Push(root);
            var position = 0;
            foreach (Match tag in _tag.Matches(markup)) {
                AddText(open.Peek(), markup.Substring(position, tag.Index - position));
                position = tag.Index + tag.Length;
                var name = tag.Groups[2].Value.ToLowerInvariant();
                var closing = tag.Groups[1].Value == "/";
                if (name == "br" || (name == "p" && !closing && root.Inlines.Count > 0)) {
                    open.Peek().Inlines.Add(new LineBreak());
                } else if (name is "b" or "strong" or "i" or "em") {
                    if (closing) {
                        if (open.Count > 1) {
                            open.Pop();
                        }
                    } else if (tag.Groups[3].Value != "/") {
                        Span styled = name is "b" or "strong" ? new Strong() : new Emphasis();
                        open.Peek().Inlines.Add(styled);
                        open.Push(styled);
                    }
                }
            }

            AddText(open.Peek(), markup.Substring(position));
            return root;
        }

        private static void AddText(Span span, string text) {
            if (text.Length > 0) {
                span.Inlines.Add(new Run(WebUtility.HtmlDecode(text)));
            }
        }
    }
}
