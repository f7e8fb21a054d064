/*
 * Reads the text attributes at a character offset of an IAccessible2 text object and copies four
 * of them into a TextSelectionAttributes value, each held as an Option.
 */
using System.Collections.Generic;
using Elvera.Utils.Extensions;
using IAccessible2Lib;
using LanguageExt;

namespace Elvera.Utils.Automation.Accessible2.Extensions
{
    public static partial class AccessibleTextExtensions
    {
        public static TextSelectionAttributes GetTextAttributesAtOffset(
            this IAccessibleText accessibleText, int offset)
        {
            var attrs = ParseTextAttributes(accessibleText, offset);
            // A lookup that yields null becomes Option None through the ?? operator, and the key
            // "color" fills FontColor.
            return new TextSelectionAttributes
            {
                BackgroundColor = attrs.GetValueOrDefault("background-color") ?? Option<string>.None,
                FontFamily = attrs.GetValueOrDefault("font-family") ?? Option<string>.None,
                FontSize = attrs.GetValueOrDefault("font-size") ?? Option<string>.None,
                FontColor = attrs.GetValueOrDefault("color") ?? Option<string>.None,
            };
        }
    }
}
