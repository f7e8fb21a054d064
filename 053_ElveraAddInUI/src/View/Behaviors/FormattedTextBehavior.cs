/*
 * Renders a small angle-bracket tag markup string as WPF inlines inside a TextBlock, through an
 * attached property. When the property changes, FormattedTextChanged clears the TextBlock and
 * passes the string to Traverse. Traverse calls SplitIntoSections to cut the string into plain
 * text and top-level tags, and SplitIntoSections relies on GetTokenInfo to find each tag's name,
 * attributes, inner content and end. Traverse then recurses into tagged content to build Bold,
 * Italic, Underline, LineBreak, Hyperlink, styled Run or Span elements. The helpers keep no state
 * between calls; the source TextBlock is passed down only so hyperlinks can bind to its fonts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Elvera.AddIn.UI.View.Behaviors
{
    public static class FormattedTextBehavior
    {
        /// <summary>
        /// The token constants are matched as plain substrings; TokenTagOpener is put in front of a
        /// tag name to build its closing tag, so "Bold" closes with "&lt;/Bold&gt;".
        /// </summary>
        private const string TokenStartBracket = "<";
        private const string TokenEndBracket = ">";
        private const string TokenSelfCloseBracket = "/>";
        private const string TokenTagOpener = "</";

        /// <summary>
        /// Registered with an empty-string default and FormattedTextChanged as its change callback,
        /// so each new value rebuilds the target's inlines.
        /// </summary>
        public static readonly DependencyProperty FormattedTextProperty = DependencyProperty.RegisterAttached("FormattedText", typeof (string), typeof (FormattedTextBehavior),
            new UIPropertyMetadata(string.Empty, FormattedTextChanged));

        /// <summary>
        /// Result of scanning one tag: its name, raw inner text and parsed name=value attributes,
        /// plus the range it covers in the scanned string, where EndIndex is one past the closing
        /// tag.
        /// </summary>
        private class TokenInfo
        {
            public TokenInfo()
            {
                this.Content = string.Empty;
                this.Params = new Dictionary<string, string>();
            }

            public string TokenName { get; set; }

            public string Content { get; set; }

            public int StartIndex { get; set; }

            public int EndIndex { get; set; }

            public Dictionary<string, string> Params { get; }
        }

        public static string GetFormattedText(DependencyObject obj)
        {
            return (string) obj.GetValue(FormattedTextProperty);
        }

        public static void SetFormattedText(DependencyObject obj, string value)
        {
            obj.SetValue(FormattedTextProperty, value);
        }

        /// <summary>
        /// Builds one inline for value. A string that splits into exactly one section becomes
        /// either the element for a recognised tag or an HTML-decoded Run of plain text. Several
        /// sections become a Span, whose children are built by recursing on each section with that
        /// Span as parentSpan. A null or empty string yields zero sections and so an empty Span.
        /// </summary>
        private static Inline Traverse(string value, TextBlock source, Span parentSpan = null)
        {
            var secs = SplitIntoSections(value);
            if (secs.Length == 1)
            {
                // Single-item collection
                var s = secs[0];
                TokenInfo tokenInfo;
                if (GetTokenInfo(s, out tokenInfo))
                {
                    // Entities in the inner text are decoded here, before the Bold, Italic,
                    // Underline and Hyperlink cases parse it again; the Span case uses it as
                    // literal text, so tags inside a Span are shown rather than interpreted.
                    var content = WebUtility.HtmlDecode(tokenInfo.Content);
                    switch (tokenInfo.TokenName)
                    {
                        case "Bold":
                            var bold = new Bold(Traverse(content, source));
                            if (tokenInfo.Params.ContainsKey("FontFamily"))
                            {
                                bold.FontFamily = new FontFamily(tokenInfo.Params["FontFamily"]);
                            }
                            return bold;
                        case "Italic":
                            return new Italic(Traverse(content, source));
                        case "Underline":
                            return new Underline(Traverse(content, source));
                        case "LineBreak":
                            return new LineBreak();
                        case "Hyperlink":
                            var hyperlink = new Hyperlink(Traverse(content, source));
                            // The bindings make the hyperlink's font family, size and style follow
                            // the source TextBlock, including later changes to it.
                            SetFontBindings(source, hyperlink);

                            if (tokenInfo.Params.ContainsKey("NavigateUri"))
                            {
                                // The Uri constructor throws when the value isn't an absolute URI;
                                // that exception reaches the catch in FormattedTextChanged, which
                                // leaves the TextBlock empty.
                                hyperlink.NavigateUri = new Uri(tokenInfo.Params["NavigateUri"]);
                                hyperlink.RequestNavigate += (sender, e) =>
                                {
                                    Process.Start(e.Uri.ToString());
                                };
                            }

                            return hyperlink;
                        case "Span":
                            var run = new Run(content);
                            // The class attribute must be present: indexing a missing key throws,
                            // and the exception ends in the catch of FormattedTextChanged. An
                            // unrecognised class yields a plain Run.
                            switch (tokenInfo.Params["class"])
                            {
                                case "Delete":
                                    run.FontWeight = FontWeights.Bold;
                                    run.Foreground = Application.Current.Resources["DeleteHighlight"] as Brush;
                                    run.TextDecorations.Add(TextDecorations.Strikethrough);
                                    break;
                                case "Insert":
                                    // parentSpan is set only when this section is one of several,
                                    // so LastInline is the sibling built just before it. If that
                                    // sibling is a Run ending in a letter or digit and the
                                    // inserted text starts with one, a space is added in front:
                                    // after "foo", the content "bar" becomes " bar".
                                    if (parentSpan != null && parentSpan.Inlines.Count > 0 &&
                                        parentSpan.Inlines.LastInline is Run lastRun &&
                                        lastRun.Text.Length > 0 && content.Length > 0)
                                    {
                                        var lastLetter = lastRun.Text[lastRun.Text.Length - 1];
                                        var firstLetter = content[0];
                                        if (char.IsLetterOrDigit(lastLetter) && char.IsLetterOrDigit(firstLetter))
                                        {
                                            run = new Run(" " + content);
                                        }
                                    }
                                    run.FontWeight = FontWeights.Bold;
                                    run.Foreground = Application.Current.Resources["InsertHighlight"] as Brush;
                                    break;
                                default:
                                    break;
                            }
                            return run;
                        default:
                            // Any other tag name is shown as its whole decoded source text, tags
                            // included.
                            return new Run(WebUtility.HtmlDecode(s));
                    }
                }
                else
                {
                    return new Run(WebUtility.HtmlDecode(s));
                }
            }

            var span = new Span();
            foreach (var section in secs)
            {
                span.Inlines.Add(Traverse(section, source, span));
            }
            return span;
        }

        /// <summary>
        /// Binds the three font properties of target, by property name, to the same-named
        /// properties of source, so the target follows later changes on the TextBlock.
        /// </summary>
        private static void SetFontBindings(TextBlock source, TextElement target)
        {
            var binding1 = new Binding(TextBlock.FontFamilyProperty.Name) { Source = source };
            target.SetBinding(TextElement.FontFamilyProperty, binding1);
            var binding2 = new Binding(TextBlock.FontSizeProperty.Name) { Source = source };
            target.SetBinding(TextElement.FontSizeProperty, binding2);
            var binding3 = new Binding(TextBlock.FontStyleProperty.Name) { Source = source };
            target.SetBinding(TextElement.FontStyleProperty, binding3);
        }

        /// <summary>
        /// Finds the first tag in value. Returns false when value has no "&lt;" or "&gt;", or when
        /// no closing tag balances the opener. On true, tokenInfo holds the tag's name, attributes
        /// and inner content, and the range from its "&lt;" to just past its closing tag.
        /// </summary>
        private static bool GetTokenInfo(string value, out TokenInfo tokenInfo)
        {
            tokenInfo = null;
            string tokenContent = null;
            int contentStartIndex = -1;

            var startBracketIndex = value.IndexOf(TokenStartBracket, StringComparison.InvariantCultureIgnoreCase);
            var endBracketIndex = value.IndexOf(TokenEndBracket, StringComparison.InvariantCultureIgnoreCase);

            if (startBracketIndex < 0) return false;
            if (endBracketIndex < 0) return false;

            tokenInfo = new TokenInfo();
            tokenInfo.StartIndex = startBracketIndex;

            // tokenContent runs from the first "<" through the first ">", e.g. "<Bold
            // FontFamily="Arial">".
            tokenContent = value.Substring(startBracketIndex, (endBracketIndex - startBracketIndex) + 1);
            // A self-closing tag has no content and no closing tag: "<LineBreak/>" gives the name
            // "LineBreak" and ends right after its "/>".
            if (tokenContent.EndsWith(TokenSelfCloseBracket))
            {
                tokenInfo.EndIndex = startBracketIndex + tokenContent.Length;
                tokenInfo.TokenName = tokenContent.Substring(TokenStartBracket.Length, (tokenContent.Length - TokenStartBracket.Length) - TokenSelfCloseBracket.Length);
                return true;
            }

            // The name is the text after "<" up to the first space, or up to ">" when there is no
            // space: "<Italic>" gives "Italic".
            var tokenName = tokenContent.Substring(TokenStartBracket.Length, tokenContent.IndexOf(' ', TokenStartBracket.Length) == -1 ? tokenContent.Length - TokenStartBracket.Length - TokenEndBracket.Length : tokenContent.IndexOf(' ', TokenStartBracket.Length) - TokenStartBracket.Length);
            var tokenEnd = TokenTagOpener + tokenName + TokenEndBracket;
            tokenInfo.TokenName = tokenName;

            if (tokenContent.IndexOf(' ', TokenStartBracket.Length) > -1)
            {
                // Attributes are the text after the name, with '>' trimmed, split on spaces. Only
                // items with exactly one '=' are kept, and their quotes are stripped, so a value
                // can't hold spaces or '='. A repeated key keeps its last value.
                var parameters = tokenContent.Substring(tokenContent.IndexOf(' ', TokenStartBracket.Length)).Trim(TokenEndBracket.ToCharArray()[0]);
                foreach (var item in parameters.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var paramSplit = item.Split('=');
                    if (paramSplit.Length == 2)
                    {
                        var key = paramSplit[0];
                        var value2 = paramSplit[1].Trim('\"');
                        if (!tokenInfo.Params.ContainsKey(key)) tokenInfo.Params.Add(key, string.Empty);
                        tokenInfo.Params[key] = value2;
                    }
                }
            }

            // Balances openers against closers from the start of value. An opener identical to
            // tokenContent (compared case-insensitively) that comes before the next closer raises
            // the count; otherwise a closer lowers it and sets Content to the text between the
            // current position and that closer. With no usable closer the tag is unmatched and
            // false is returned. Example: "x<Italic>hi</Italic>y" reaches count 1 with startIndex
            // 9, then returns to 0 with Content "hi" and startIndex 20.
            var tokenCount = 0;
            int startIndex = 0, endIndex;
            do
            {
                var nextStart = value.IndexOf(tokenContent, startIndex, StringComparison.InvariantCultureIgnoreCase);
                var nextEnd = value.IndexOf(tokenEnd, startIndex, StringComparison.InvariantCultureIgnoreCase);
                if (nextStart >= 0 && nextStart < nextEnd)
                {
                    tokenCount++;
                    startIndex = nextStart + tokenContent.Length;
                }
                else if (nextEnd >= 0 && tokenCount > 0)
                {
                    tokenCount--;
                    tokenInfo.Content = value.Substring(startIndex, nextEnd - startIndex);
                    startIndex = nextEnd + tokenEnd.Length;
                }
                else
                    return false;
            }
            while (tokenCount > 0);

            // startIndex now sits just past the final closer, which makes EndIndex exclusive.
            endIndex = startIndex;
            tokenInfo.EndIndex = endIndex;
            return true;
        }

        /// <summary>
        /// Cuts value, in order, into plain text and whole top-level tags:
        /// "x&lt;Italic&gt;hi&lt;/Italic&gt;y" gives "x", "&lt;Italic&gt;hi&lt;/Italic&gt;" and
        /// "y". Once no further tag can be matched, the rest is kept as one plain section. Null or
        /// empty input gives an empty array.
        /// </summary>
        private static string[] SplitIntoSections(string value)
        {
            var result = new List<string>();

            while (!string.IsNullOrEmpty(value))
            {
                TokenInfo toki;
                if (GetTokenInfo(value, out toki))
                {
                    if (toki.StartIndex > 0)
                    {
                        result.Add(value.Substring(0, toki.StartIndex));
                    }

                    result.Add(value.Substring(toki.StartIndex, toki.EndIndex - toki.StartIndex));

                    value = value.Substring(toki.EndIndex);
                }
                else
                {
                    result.Add(value);
                    value = null;
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Change callback for FormattedText. Every exception is swallowed, including the one
        /// thrown for a sender that isn't a TextBlock, so a bad value raises no error. Because
        /// Inlines is cleared before Traverse runs, a failure while building leaves the TextBlock
        /// empty.
        /// </summary>
        private static void FormattedTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var value = e.NewValue as string;
                var textBlock = sender as TextBlock;
#pragma warning disable S112 // General exceptions should never be thrown
                if (textBlock == null) throw new NullReferenceException("Null reference exception");
#pragma warning restore S112 // General exceptions should never be thrown

                textBlock.Inlines.Clear();
                textBlock.Inlines.Add(Traverse(value, textBlock));
            }
            catch
            {
            }
        }
    }
}
