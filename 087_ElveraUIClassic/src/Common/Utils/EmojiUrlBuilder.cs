using System;
using System.Collections.Generic;
using System.Globalization;

namespace Elvera.UI.Classic.Common.Utils {
    /// <summary>
    /// Where the asset server keeps the picture of an emoji.
    /// </summary>
    public static class EmojiUrlBuilder {
        /// <summary>
        /// Named by the emoji's code points in lower-case hex joined by dashes, e.g. "😀" gives
        /// emoji/1f600.png under the assets' base URL; variation selectors are left out.
        /// </summary>
        public static Uri GenerateByEmoji(string emoji, Uri assetsBaseUrl) {
            var codePoints = new List<string>();
            for (var i = 0; i < emoji.Length; i += char.IsSurrogatePair(emoji, i) ? 2 : 1) {
                var codePoint = char.ConvertToUtf32(emoji, i);
                if (codePoint != 0xFE0F) {
                    codePoints.Add(codePoint.ToString("x", CultureInfo.InvariantCulture));
                }
            }

            return new Uri(assetsBaseUrl, "emoji/" + string.Join("-", codePoints) + ".png");
        }
    }
}
