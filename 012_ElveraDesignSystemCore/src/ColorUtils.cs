using System.Collections.Generic;
using System.Windows.Media;

namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// This class keeps one brush cache per key enum type. Each cache has its own lock, so lookups
    /// for different key types never wait on each other.
    /// </summary>
    internal static class ColorUtils
    {
        /// <summary>
        /// These are plain Dictionary instances, which are not safe for concurrent writes. Every
        /// read and write must happen inside a lock on the same dictionary.
        /// </summary>
        private static Dictionary<KnownColorsLegacy, SolidColorBrush> s_solidColorsLegacyCache = new Dictionary<KnownColorsLegacy, SolidColorBrush>();
        private static Dictionary<KnownCoreColors, SolidColorBrush> s_solidCoreColorsCache = new Dictionary<KnownCoreColors, SolidColorBrush>();
        private static Dictionary<SemanticKnownColors, SolidColorBrush> s_solidSemanticColorsCache = new Dictionary<SemanticKnownColors, SolidColorBrush>();
        private static Dictionary<KnownColors, SolidColorBrush> s_solidColorsCache = new Dictionary<KnownColors, SolidColorBrush>();

        /// <summary>
        /// Gets a cached frozen SolidColorBrush for the specified color key, creating it from the given color if needed.
        /// </summary>
        public static SolidColorBrush SolidColorBrushFromArgb(KnownColorsLegacy colorKey, Color color)
        {
            // Only the key identifies a cache entry. Once a key is cached, later calls return the
            // first brush and ignore the color argument, even if it differs.
            SolidColorBrush brush = null;

            // The lookup, creation and insert all happen under one lock, so two threads asking for
            // the same missing key still end up sharing a single brush.
            lock (s_solidColorsLegacyCache)
            {
                if (!s_solidColorsLegacyCache.TryGetValue(colorKey, out brush))
                {
                    brush = new SolidColorBrush(color);
                    // Freezing makes the brush read-only. A frozen WPF Freezable can be used from
                    // any thread, which is what lets one cached instance be shared across UI
                    // threads.
                    brush.Freeze();
                    s_solidColorsLegacyCache[colorKey] = brush;
                }
            }

            return brush;
        }

        /// <summary>
        /// Gets a cached frozen SolidColorBrush for the specified color key, creating it from the given color if needed.
        /// </summary>
        public static SolidColorBrush SolidColorBrushFromArgb(KnownCoreColors colorKey, Color color)
        {
            SolidColorBrush brush = null;

            // This follows the same pattern as the legacy overload, but uses its own dictionary
            // and lock for KnownCoreColors keys.
            lock (s_solidCoreColorsCache)
            {
                if (!s_solidCoreColorsCache.TryGetValue(colorKey, out brush))
                {
                    brush = new SolidColorBrush(color);
                    brush.Freeze();
                    s_solidCoreColorsCache[colorKey] = brush;
                }
            }

            return brush;
        }

        /// <summary>
        /// Gets a cached frozen SolidColorBrush for the specified color key, creating it from the given color if needed.
        /// </summary>
        public static SolidColorBrush SolidColorBrushFromArgb(SemanticKnownColors colorKey, Color color)
        {
            SolidColorBrush brush = null;

            // This has the same key-only caching rule. A differing color for an already cached
            // semantic key is ignored.
            lock (s_solidSemanticColorsCache)
            {
                if (!s_solidSemanticColorsCache.TryGetValue(colorKey, out brush))
                {
                    brush = new SolidColorBrush(color);
                    brush.Freeze();
                    s_solidSemanticColorsCache[colorKey] = brush;
                }
            }

            return brush;
        }

        /// <summary>
        /// Gets a cached frozen SolidColorBrush for the specified color key, creating it from the given color if needed.
        /// </summary>
        public static SolidColorBrush SolidColorBrushFromArgb(KnownColors colorKey, Color color)
        {
            SolidColorBrush brush = null;

            // This has the same pattern for KnownColors keys. Cached brushes are never removed, so
            // the cache grows to at most one entry per enum value.
            lock (s_solidColorsCache)
            {
                if (!s_solidColorsCache.TryGetValue(colorKey, out brush))
                {
                    brush = new SolidColorBrush(color);
                    brush.Freeze();
                    s_solidColorsCache[colorKey] = brush;
                }
            }

            return brush;
        }
    }
}
