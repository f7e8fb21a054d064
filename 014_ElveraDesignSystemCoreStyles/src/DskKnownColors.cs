/*
 * Hands out frozen WPF SolidColorBrush instances, one per DskKnownColor key, from a process-wide
 * cache. The first request for a key builds and freezes a brush from the supplied Color and stores
 * it. Every later request for that key returns the stored brush. Access to the shared dictionary
 * is serialized by locking on it.
 */
using System.Collections.Generic;
using System.Windows.Media;
#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Elvera.DesignSystem.Core.Styles
{
    internal static class DskKnownColors
    {
        /// <summary>
        /// On a cache hit the color argument is ignored, so the first caller's color sticks to the
        /// key. For example, a call with Red50 and one color, then a call with Red50 and another
        /// color, returns the first brush both times.
        /// </summary>
        public static SolidColorBrush SolidColorBrushFromArgb(DskKnownColor colorKey, Color color)
        {
            SolidColorBrush brush = null;

            // The lock makes the lookup and insert one step, so concurrent callers on a miss
            // cannot create two brushes for the same key.
            lock (s_solidColorBrushCache)
            {
                if (!s_solidColorBrushCache.TryGetValue(colorKey, out brush))
                {
                    brush = new SolidColorBrush(color);
                    // A frozen brush cannot be modified and can be used from threads other than
                    // the one that created it, which lets a single cached instance be shared.
                    brush.Freeze();

                    s_solidColorBrushCache[colorKey] = brush;
                }
            }

            return brush;
        }

        /// <summary>
        /// This dictionary is never cleared, so it grows by at most one brush per distinct key
        /// used.
        /// </summary>
        private static Dictionary<DskKnownColor, SolidColorBrush> s_solidColorBrushCache =
            new Dictionary<DskKnownColor, SolidColorBrush>();
    }

    /// <summary>
    /// Each member's underlying uint is the dictionary key in SolidColorBrushFromArgb, so two
    /// members with equal values would share one cached brush.
    /// </summary>
    internal enum DskKnownColor : uint
    {
        Neutral90 = 921626u,
        Neutral80 = 2040892u,
        Neutral70 = 3357012u,
        Neutral60 = 5067630u,
        Neutral50 = 7173517u,
        Neutral40 = 10462911u,
        Neutral30 = 13028318u,
        Neutral20 = 15198709u,
        Neutral10 = 15790844u,
        Neutral1 = 16382719u,
        Neutral0 = 16777215u,
        Green70 = 884837u,
        Green60 = 1156739u,
        Green50 = 1426330u,
        Green40 = 4315573u,
        Green30 = 8906961u,
        Green20 = 11203297u,
        Green10 = 14153712u,
        Green1 = 15466490u,
        Blue70 = 2502781u,
        Blue60 = 3561909u,
        Blue50 = 4878048u,
        Blue40 = 6524651u,
        Blue30 = 7973106u,
        Blue20 = 10076927u,
        Blue10 = 14412799u,
        Blue1 = 15595007u,
        Red70 = 10813464u,
        Red60 = 13505329u,
        Red50 = 15340855u,
        Red40 = 15615071u,
        Red30 = 15889288u,
        Red20 = 16751019u,
        Red10 = 16767971u,
        Red1 = 16642291u,
        Yellow80 = 9196548u,
        Yellow70 = 12283392u,
        Yellow60 = 15896832u,
        Yellow50 = 16754176u,
        Yellow40 = 16758297u,
        Yellow30 = 16763200u,
        Yellow20 = 16768896u,
        Yellow10 = 16773332u,
        Yellow1 = 16775404u,
        Purple60 = 8273325u,
        Purple50 = 9391295u,
        Purple40 = 11101146u,
        Purple30 = 12417517u,
        Purple20 = 13869559u,
        Purple10 = 15917311u,
        Purple1 = 16380159u,
        Cyan60 = 631986u,
        Cyan50 = 2669255u,
        Cyan40 = 5099739u,
        Cyan30 = 7725547u,
        Cyan20 = 9694709u,
        Cyan10 = 14417151u,
        Cyan1 = 15597311u,
        Sky70 = 1073787u,
        Sky60 = 1408155u,
        Sky50 = 1676731u,
        Sky40 = 4237255u,
        Sky30 = 6797778u,
        Sky20 = 9358302u,
        Sky10 = 11918825u,
        Sky1 = 14544885u,
        Indigo70 = 4801427u,
        Indigo60 = 5985720u,
        Indigo50 = 7235294u,
        Indigo40 = 8880356u,
        Indigo30 = 10459881u,
        Indigo20 = 12104943u,
        Indigo10 = 13750004u,
        Indigo1 = 15329530u,
        Magenta70 = 10105692u,
        Magenta60 = 12730739u,
        Magenta40 = 15625375u,
        Magenta30 = 15829682u,
        Magenta10 = 16303834u,
        Magenta1 = 16573678u,
        Coral60 = 12862018u,
        Coral50 = 15487056u,
        Coral40 = 15691374u,
        Coral30 = 15895692u,
        Coral10 = 16369607u,
        Coral1 = 16573925u,
        YellowBrand50 = 16179052u,
        YellowBrand40 = 16311429u,
        YellowBrand30 = 16378526u,
        YellowBrand20 = 16510903u,
        YellowBrand10 = 16578000u,
        YellowBrand1 = 16710377u,
        Lime50 = 11391055u,
        Lime40 = 12310637u,
        Lime30 = 13230219u,
        Lime20 = 14149801u,
        Lime10 = 15069383u,
        Lime1 = 15988965u,
        /// <summary>
        /// Zero is the enum's default value, so an uninitialized DskKnownColor field maps to this
        /// member.
        /// </summary>
        UnknownColor = 0u,
    }
}
