// Stand-in for Office's object model: an in-memory Word document (its main story, the character
// formatting, paragraphs and words, variables, properties, hyperlinks, comments and HTML divisions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetOffice.WordApi.Enums;

namespace NetOffice.StandIn
{
    /// <summary>
    /// A document open in a <see cref="WordHost"/>. Its text is Word's main story: each paragraph
    /// ends with a '\r', and the last paragraph mark is never deleted. Ranges over it are live: an
    /// edit moves every range after it, as Word does.
    /// </summary>
    public sealed class WordDoc
    {
        /// <summary>The value Word reports for a property that differs along a range.</summary>
        internal const int Undefined = 9999999;

        private readonly StringBuilder text = new StringBuilder();
        private readonly List<CharFormat> formats = new List<CharFormat>();
        private readonly List<WeakReference<Span>> spans = new List<WeakReference<Span>>();
        private readonly List<string> undo = new List<string>();

        /// <summary>Calls reach a document one at a time, as they reach Word's thread.</summary>
        private readonly object sync = new object();

        internal WordDoc(WordHost host, string fullName, string content)
        {
            Host = host;
            FullName = fullName;
            content = Normalize(content ?? string.Empty);
            if (!content.EndsWith("\r", StringComparison.Ordinal))
            {
                content += "\r";
            }

            text.Append(content);
            formats.AddRange(Enumerable.Repeat(CharFormat.Default, content.Length));
            Saved = true;
        }

        public WordHost Host { get; }

        /// <summary>The path the document was opened from, or its name when it was never saved.</summary>
        public string FullName { get; }

        public string Name => FullName.Substring(FullName.LastIndexOf('\\') + 1);

        /// <summary>The main story: paragraphs, each ending with '\r'.</summary>
        public string Text
        {
            get
            {
                lock (sync)
                {
                    return text.ToString();
                }
            }
        }

        public bool Saved { get; internal set; }

        public IReadOnlyList<WordWin> Windows => WindowList;

        /// <summary>Whether Word underlines its own spelling errors in this document.</summary>
        public bool ShowSpellingErrors { get; internal set; } = true;

        public bool ShowGrammaticalErrors { get; internal set; } = true;

        /// <summary>Word's "Track Changes", as its user switches it.</summary>
        public bool TrackRevisions { get; set; }

        /// <summary>Opened read-only (as Word opens a file that another user holds).</summary>
        public bool ReadOnly { get; set; }

        /// <summary>The editing restriction its author set (Word's Restrict Editing).</summary>
        public WdProtectionType ProtectionType { get; set; } = WdProtectionType.wdNoProtection;

        /// <summary>Whether rights management (Azure Information Protection) restricts it.</summary>
        public bool PermissionEnabled { get; set; }

        /// <summary>What Undo would take back, one entry a step, the latest last.</summary>
        public IReadOnlyList<string> UndoEntries => undo;

        /// <summary>The compatibility options switched on (none in a new document).</summary>
        public ISet<WdCompatibility> CompatibilityOptions { get; } = new HashSet<WdCompatibility>();

        /// <summary>The underline of the character at position, as Word's font reports it.</summary>
        public WdUnderline UnderlineAt(int position) => formats[position].Underline;

        /// <summary>Sets a custom document property, as a user does in the file's properties.</summary>
        public void SetProperty(string name, object value)
        {
            var index = Properties.FindIndex(p => p.Key == name);
            if (index >= 0)
            {
                Properties[index] = new KeyValuePair<string, object>(name, value);
            }
            else
            {
                Properties.Add(new KeyValuePair<string, object>(name, value));
            }
        }

        /// <summary>Turns the text between start and end into a link to address.</summary>
        public void AddHyperlink(int start, int end, string address)
        {
            Hyperlinks.Add(new HyperlinkModel(NewSpan(start, end), address));
        }

        /// <summary>Comments the text between start and end, as a reviewer does with Word's New Comment.</summary>
        public void AddComment(int start, int end, string comment)
        {
            Comments.Add((NewSpan(start, end), comment));
        }

        /// <summary>Marks the text between start and end as a table of contents.</summary>
        public void AddTableOfContents(int start, int end)
        {
            TablesOfContents.Add(NewSpan(start, end));
        }

        internal List<WordWin> WindowList { get; } = new List<WordWin>();

        internal List<Span> TablesOfContents { get; } = new List<Span>();

        internal List<KeyValuePair<string, string>> Variables { get; } = new List<KeyValuePair<string, string>>();

        internal List<KeyValuePair<string, object>> Properties { get; } = new List<KeyValuePair<string, object>>();

        internal List<HyperlinkModel> Hyperlinks { get; } = new List<HyperlinkModel>();

        internal List<Span> HtmlDivisions { get; } = new List<Span>();

        internal List<(Span Span, string Text)> Comments { get; } = new List<(Span, string)>();

        internal ParagraphFormatModel ParagraphFormat { get; } = new ParagraphFormatModel();

        internal bool Closed { get; set; }

        internal int Length => text.Length;

        internal string TextOf(int start, int end)
        {
            lock (sync)
            {
                start = Clamp(start);
                return text.ToString(start, Math.Max(start, Clamp(end)) - start);
            }
        }

        internal float SizeAt(int position) => formats[position].FontSize;

        /// <summary>Saves the text between start and end, with the comments within it, as a Word document file.</summary>
        internal void Export(int start, int end, string path)
        {
            lock (sync)
            {
                var comments = Comments.Where(c => c.Span.Start >= start && c.Span.End <= end)
                    .Select(c => (c.Span.Start - start, c.Span.End - start, c.Text)).ToList();
                DocxPackage.Write(path, TextOf(start, end), comments);
            }
        }

        internal void UndoClear() => undo.Clear();

        internal Span NewSpan(int start, int end)
        {
            start = Clamp(start);
            end = Clamp(end);
            var span = new Span(this, Math.Min(start, end), Math.Max(start, end));
            lock (spans)
            {
                if (spans.Count % 1024 == 1023)
                {
                    spans.RemoveAll(w => !w.TryGetTarget(out _));
                }

                spans.Add(new WeakReference<Span>(span));
            }

            return span;
        }

        internal int Clamp(int position) => Math.Max(0, Math.Min(position, text.Length));

        /// <summary>
        /// Replaces the text between start and end with value. The acting span (the range whose text
        /// is set) then covers the new text; every other live span moves as Word moves its ranges:
        /// one that starts at an insertion point moves after the new text, one that ends there does
        /// not grow, one around the edit grows or shrinks with it.
        /// </summary>
        internal void Replace(int start, int end, string value, Span acting)
        {
            lock (sync)
            {
                value = Normalize(value ?? string.Empty);
                start = Clamp(start);
                end = Clamp(end);
                if (end >= text.Length)
                {
                    // The last paragraph mark stays.
                    end = text.Length - 1;
                    start = Math.Min(start, end);
                }

                var format = FormatForInsertion(start, end);
                text.Remove(start, end - start);
                formats.RemoveRange(start, end - start);
                text.Insert(start, value);
                formats.InsertRange(start, Enumerable.Repeat(format, value.Length));

                var added = value.Length;
                foreach (var span in LiveSpans())
                {
                    if (span == acting)
                    {
                        continue;
                    }

                    var collapsed = span.Collapsed;
                    span.Start = Moved(span.Start, true, collapsed, start, end, added);
                    span.End = Math.Max(span.Start, Moved(span.End, false, collapsed, start, end, added));
                }

                if (acting != null)
                {
                    acting.Start = start;
                    acting.End = start + added;
                }

                HtmlDivisions.RemoveAll(d => d.Collapsed);
                TablesOfContents.RemoveAll(t => t.Collapsed);
                Hyperlinks.RemoveAll(h => h.Span.Collapsed);
                Comments.RemoveAll(c => c.Span.Collapsed);
                Saved = false;
                // Edits within one custom undo record are undone together.
                var record = Host.OpenUndoRecord;
                if (record == null || undo.LastOrDefault() != record)
                {
                    undo.Add(record ?? "Typing");
                }
            }
        }

        private static int Moved(int position, bool isStart, bool collapsed, int start, int end, int added)
        {
            if (position < start)
            {
                return position;
            }

            if (position > end)
            {
                return position - (end - start) + added;
            }

            if (start == end)
            {
                // An insertion point: a span starting there moves after the new text.
                return isStart || collapsed ? position + added : position;
            }

            if (position == start)
            {
                return start;
            }

            // At the end of the replaced text, or inside it.
            return position == end || !isStart ? start + added : start;
        }

        private List<Span> LiveSpans()
        {
            var live = new List<Span>();
            lock (spans)
            {
                spans.RemoveAll(w =>
                {
                    if (w.TryGetTarget(out var span))
                    {
                        live.Add(span);
                        return false;
                    }

                    return true;
                });
            }

            return live;
        }

        /// <summary>
        /// Typed text takes the formatting of the character before it in its paragraph, replacing
        /// text that of the first character replaced, as in Word.
        /// </summary>
        private CharFormat FormatForInsertion(int start, int end)
        {
            if (end > start)
            {
                return formats[start];
            }

            if (start > 0 && text[start - 1] != '\r')
            {
                return formats[start - 1];
            }

            return start < formats.Count ? formats[start] : CharFormat.Default;
        }

        /// <summary>
        /// One value of the characters between start and end (of the character at start for an
        /// empty span), or mixed when they differ.
        /// </summary>
        internal T Read<T>(int start, int end, Func<CharFormat, T> get, T mixed)
        {
            lock (sync)
            {
                if (start >= end)
                {
                    return get(formats[Math.Min(start, formats.Count - 1)]);
                }

                var first = get(formats[start]);
                for (var i = start + 1; i < end; i++)
                {
                    if (!EqualityComparer<T>.Default.Equals(get(formats[i]), first))
                    {
                        return mixed;
                    }
                }

                return first;
            }
        }

        internal void Write(int start, int end, Func<CharFormat, CharFormat> set)
        {
            lock (sync)
            {
                for (var i = start; i < end; i++)
                {
                    formats[i] = set(formats[i]);
                }

                if (end > start)
                {
                    Saved = false;
                }
            }
        }

        /// <summary>Start and end of each paragraph, its mark included.</summary>
        internal List<(int Start, int End)> ParagraphBounds()
        {
            lock (sync)
            {
                var result = new List<(int, int)>();
                var start = 0;
                for (var i = 0; i < text.Length; i++)
                {
                    if (text[i] == '\r')
                    {
                        result.Add((start, i + 1));
                        start = i + 1;
                    }
                }

                return result;
            }
        }

        internal int ParagraphIndexAt(List<(int Start, int End)> paragraphs, int position)
        {
            var index = paragraphs.FindIndex(p => position < p.End);
            return index < 0 ? paragraphs.Count - 1 : index;
        }

        /// <summary>
        /// Word's words: a run of letters or digits with the spaces after it, a punctuation mark with
        /// the spaces after it, a run of leading spaces, or a paragraph mark.
        /// </summary>
        internal List<(int Start, int End)> WordBounds()
        {
            lock (sync)
            {
                var result = new List<(int, int)>();
                var i = 0;
                while (i < text.Length)
                {
                    var j = i + 1;
                    var c = text[i];
                    if (c != '\r' && c != '\v' && c != '\f')
                    {
                        if (IsWordChar(c))
                        {
                            while (j < text.Length && (IsWordChar(text[j]) || (text[j] == '\'' && j + 1 < text.Length && IsWordChar(text[j + 1]))))
                            {
                                j++;
                            }
                        }

                        while (j < text.Length && (text[j] == ' ' || text[j] == '\t'))
                        {
                            j++;
                        }
                    }

                    result.Add((i, j));
                    i = j;
                }

                return result;
            }
        }

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';

        internal static string Normalize(string value) => value.Replace("\r\n", "\r").Replace('\n', '\r');
    }
}
