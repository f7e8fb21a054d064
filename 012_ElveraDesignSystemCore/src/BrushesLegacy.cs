/*
 * Exposes a fixed palette of WPF SolidColorBrush values as static read-only properties, one per
 * colour family and step, such as Blue1 through Blue70 or Neutral0 through Neutral90. Every
 * property gets its result by calling ColorUtils.SolidColorBrushFromArgb with two arguments: a
 * KnownColorsLegacy member first, and second the ColorsLegacy member with the same name as the
 * property. The class holds no state and needs no call order; each read runs the call again, so
 * any caching or sharing of brushes is left to ColorUtils. Several properties pass the same
 * KnownColorsLegacy member, so editing one such entry can change more than one brush here.
 */
using System.Windows.Media;

namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// Sealed and given only a private constructor, so it cannot be instantiated from outside or
    /// derived from, and is used only through its static properties.
    /// </summary>
    public sealed class BrushesLegacy
    {
        private BrushesLegacy()
        {
            // Static only.
        }

        /// <summary>
        /// The Blue family has steps 1 and 10 through 70. Like every property here, the getter is
        /// expression-bodied, so it evaluates the call on each read rather than storing a brush in
        /// a field.
        /// </summary>
        public static SolidColorBrush Blue1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue1, ColorsLegacy.Blue1);

        public static SolidColorBrush Blue10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue10, ColorsLegacy.Blue10);

        public static SolidColorBrush Blue20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue20, ColorsLegacy.Blue20);

        public static SolidColorBrush Blue30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue30, ColorsLegacy.Blue30);

        public static SolidColorBrush Blue40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue40, ColorsLegacy.Blue40);

        /// <summary>
        /// Blue50 passes KnownColorsLegacy.Blue40 as its first argument, the same one Blue40
        /// passes, so these two brushes differ only in their ColorsLegacy value.
        /// </summary>
        public static SolidColorBrush Blue50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue40, ColorsLegacy.Blue50);

        public static SolidColorBrush Blue60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue60, ColorsLegacy.Blue60);

        public static SolidColorBrush Blue70 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue70, ColorsLegacy.Blue70);

        /// <summary>
        /// The Coral family has steps 1, 10 and 30 to 60, with no 20. The KnownColorsLegacy Coral
        /// entries used here are also passed by most of the Red brushes further down.
        /// </summary>
        public static SolidColorBrush Coral1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral1, ColorsLegacy.Coral1);

        public static SolidColorBrush Coral10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral10, ColorsLegacy.Coral10);

        public static SolidColorBrush Coral30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral30, ColorsLegacy.Coral30);

        /// <summary>
        /// Coral40 shares KnownColorsLegacy.Coral30 with Coral30 and Red30, so a change to that
        /// entry reaches all three.
        /// </summary>
        public static SolidColorBrush Coral40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral30, ColorsLegacy.Coral40);

        public static SolidColorBrush Coral50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral50, ColorsLegacy.Coral50);

        public static SolidColorBrush Coral60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral60, ColorsLegacy.Coral60);

        /// <summary>
        /// The Cyan family has steps 1 and 10 through 60. Its KnownColorsLegacy entries also supply
        /// the first argument of most Sky brushes.
        /// </summary>
        public static SolidColorBrush Cyan1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan1, ColorsLegacy.Cyan1);

        /// <summary>
        /// Cyan10 passes KnownColorsLegacy.Cyan1, the same first argument used by Cyan1 and Sky1.
        /// </summary>
        public static SolidColorBrush Cyan10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan1, ColorsLegacy.Cyan10);

        public static SolidColorBrush Cyan20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan20, ColorsLegacy.Cyan20);

        public static SolidColorBrush Cyan30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan30, ColorsLegacy.Cyan30);

        public static SolidColorBrush Cyan40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan40, ColorsLegacy.Cyan40);

        /// <summary>
        /// Cyan50 shares KnownColorsLegacy.Cyan40 with Cyan40 and Sky30.
        /// </summary>
        public static SolidColorBrush Cyan50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan40, ColorsLegacy.Cyan50);

        public static SolidColorBrush Cyan60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan60, ColorsLegacy.Cyan60);

        /// <summary>
        /// The Green family has steps 1 and 10 through 70. Its KnownColorsLegacy entries are also
        /// the first arguments of every Lime brush.
        /// </summary>
        public static SolidColorBrush Green1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green1, ColorsLegacy.Green1);

        public static SolidColorBrush Green10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green10, ColorsLegacy.Green10);

        public static SolidColorBrush Green20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green20, ColorsLegacy.Green20);

        /// <summary>
        /// Green30 passes KnownColorsLegacy.Green20, shared with Green20 and Lime30.
        /// </summary>
        public static SolidColorBrush Green30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green20, ColorsLegacy.Green30);

        public static SolidColorBrush Green40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green40, ColorsLegacy.Green40);

        public static SolidColorBrush Green50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green50, ColorsLegacy.Green50);

        public static SolidColorBrush Green60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green60, ColorsLegacy.Green60);

        public static SolidColorBrush Green70 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green70, ColorsLegacy.Green70);

        /// <summary>
        /// The Indigo family has steps 1 and 10 through 70. Its KnownColorsLegacy entries also feed
        /// every Purple brush.
        /// </summary>
        public static SolidColorBrush Indigo1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo1, ColorsLegacy.Indigo1);

        public static SolidColorBrush Indigo10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo10, ColorsLegacy.Indigo10);

        public static SolidColorBrush Indigo20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo20, ColorsLegacy.Indigo20);

        public static SolidColorBrush Indigo30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo30, ColorsLegacy.Indigo30);

        public static SolidColorBrush Indigo40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo40, ColorsLegacy.Indigo40);

        /// <summary>
        /// Indigo50 passes KnownColorsLegacy.Indigo40. That entry is also used by Indigo40,
        /// Purple30 and Purple40, so editing it changes four brushes.
        /// </summary>
        public static SolidColorBrush Indigo50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo40, ColorsLegacy.Indigo50);

        public static SolidColorBrush Indigo60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo60, ColorsLegacy.Indigo60);

        public static SolidColorBrush Indigo70 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo70, ColorsLegacy.Indigo70);

        /// <summary>
        /// Lime brushes, steps 1 to 50, all take their first argument from Green entries: 1 uses
        /// Green1, 10 and 20 use Green10, 30 uses Green20, and 40 and 50 use Green40.
        /// </summary>
        public static SolidColorBrush Lime1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green1, ColorsLegacy.Lime1);

        public static SolidColorBrush Lime10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green10, ColorsLegacy.Lime10);

        public static SolidColorBrush Lime20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green10, ColorsLegacy.Lime20);

        public static SolidColorBrush Lime30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green20, ColorsLegacy.Lime30);

        public static SolidColorBrush Lime40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green40, ColorsLegacy.Lime40);

        public static SolidColorBrush Lime50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green40, ColorsLegacy.Lime50);

        /// <summary>
        /// The Magenta family has steps 1, 10, 30, 40, 60 and 70, with no 20 or 50.
        /// </summary>
        public static SolidColorBrush Magenta1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta1, ColorsLegacy.Magenta1);

        public static SolidColorBrush Magenta10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta10, ColorsLegacy.Magenta10);

        public static SolidColorBrush Magenta30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta30, ColorsLegacy.Magenta30);

        /// <summary>
        /// Magenta40 shares KnownColorsLegacy.Magenta30 with Magenta30.
        /// </summary>
        public static SolidColorBrush Magenta40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta30, ColorsLegacy.Magenta40);

        public static SolidColorBrush Magenta60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta60, ColorsLegacy.Magenta60);

        public static SolidColorBrush Magenta70 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta70, ColorsLegacy.Magenta70);

        /// <summary>
        /// Neutral runs from 0 through 90 and is the only family in this class with a step 0.
        /// </summary>
        public static SolidColorBrush Neutral0 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral0, ColorsLegacy.Neutral0);

        public static SolidColorBrush Neutral1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral1, ColorsLegacy.Neutral1);

        /// <summary>
        /// Neutral10 passes KnownColorsLegacy.Neutral1, the same first argument as Neutral1.
        /// </summary>
        public static SolidColorBrush Neutral10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral1, ColorsLegacy.Neutral10);

        public static SolidColorBrush Neutral20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral20, ColorsLegacy.Neutral20);

        public static SolidColorBrush Neutral30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral30, ColorsLegacy.Neutral30);

        public static SolidColorBrush Neutral40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral40, ColorsLegacy.Neutral40);

        public static SolidColorBrush Neutral50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral50, ColorsLegacy.Neutral50);

        public static SolidColorBrush Neutral60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral60, ColorsLegacy.Neutral60);

        public static SolidColorBrush Neutral70 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral70, ColorsLegacy.Neutral70);

        public static SolidColorBrush Neutral80 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral80, ColorsLegacy.Neutral80);

        public static SolidColorBrush Neutral90 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral90, ColorsLegacy.Neutral90);

        /// <summary>
        /// Purple brushes take their first argument from Indigo entries: 1 uses Indigo1, 10 uses
        /// Indigo10, 20 uses Indigo30, 30 and 40 use Indigo40, and 50 and 60 use Indigo60.
        /// </summary>
        public static SolidColorBrush Purple1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo1, ColorsLegacy.Purple1);

        public static SolidColorBrush Purple10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo10, ColorsLegacy.Purple10);

        public static SolidColorBrush Purple20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo30, ColorsLegacy.Purple20);

        public static SolidColorBrush Purple30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo40, ColorsLegacy.Purple30);

        public static SolidColorBrush Purple40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo40, ColorsLegacy.Purple40);

        public static SolidColorBrush Purple50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo60, ColorsLegacy.Purple50);

        public static SolidColorBrush Purple60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo60, ColorsLegacy.Purple60);

        /// <summary>
        /// Only Red20 and Red70 pass a Red entry of KnownColorsLegacy. The other Red brushes pass
        /// Coral entries: 1 uses Coral1, 10 uses Coral10, 30 uses Coral30, 40 uses Coral50, and 50
        /// and 60 use Coral60.
        /// </summary>
        public static SolidColorBrush Red1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral1, ColorsLegacy.Red1);

        public static SolidColorBrush Red10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral10, ColorsLegacy.Red10);

        public static SolidColorBrush Red20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Red20, ColorsLegacy.Red20);

        public static SolidColorBrush Red30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral30, ColorsLegacy.Red30);

        public static SolidColorBrush Red40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral50, ColorsLegacy.Red40);

        public static SolidColorBrush Red50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral60, ColorsLegacy.Red50);

        public static SolidColorBrush Red60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral60, ColorsLegacy.Red60);

        public static SolidColorBrush Red70 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Red70, ColorsLegacy.Red70);

        /// <summary>
        /// Only Sky60 and Sky70 pass Sky entries of KnownColorsLegacy. The rest pass Cyan entries:
        /// 1 uses Cyan1, 10 uses Cyan20, 20 uses Cyan30, 30 uses Cyan40, and 40 and 50 use Cyan60.
        /// </summary>
        public static SolidColorBrush Sky1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan1, ColorsLegacy.Sky1);

        public static SolidColorBrush Sky10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan20, ColorsLegacy.Sky10);

        public static SolidColorBrush Sky20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan30, ColorsLegacy.Sky20);

        public static SolidColorBrush Sky30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan40, ColorsLegacy.Sky30);

        public static SolidColorBrush Sky40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan60, ColorsLegacy.Sky40);

        public static SolidColorBrush Sky50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan60, ColorsLegacy.Sky50);

        public static SolidColorBrush Sky60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Sky60, ColorsLegacy.Sky60);

        public static SolidColorBrush Sky70 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Sky70, ColorsLegacy.Sky70);

        /// <summary>
        /// Yellow has steps 1 and 10 through 80, the longest run in the class. Its low entries also
        /// feed the YellowBrand brushes below.
        /// </summary>
        public static SolidColorBrush Yellow1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow1, ColorsLegacy.Yellow1);

        public static SolidColorBrush Yellow10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow10, ColorsLegacy.Yellow10);

        public static SolidColorBrush Yellow20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow20, ColorsLegacy.Yellow20);

        public static SolidColorBrush Yellow30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow30, ColorsLegacy.Yellow30);

        /// <summary>
        /// Yellow40 shares KnownColorsLegacy.Yellow30 with Yellow30.
        /// </summary>
        public static SolidColorBrush Yellow40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow30, ColorsLegacy.Yellow40);

        public static SolidColorBrush Yellow50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow50, ColorsLegacy.Yellow50);

        /// <summary>
        /// Yellow60 shares KnownColorsLegacy.Yellow50 with Yellow50.
        /// </summary>
        public static SolidColorBrush Yellow60 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow50, ColorsLegacy.Yellow60);

        public static SolidColorBrush Yellow70 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow70, ColorsLegacy.Yellow70);

        public static SolidColorBrush Yellow80 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow80, ColorsLegacy.Yellow80);

        /// <summary>
        /// YellowBrand brushes pair up on Yellow entries: 1 and 10 use Yellow1, 20 and 30 use
        /// Yellow10, and 40 and 50 use Yellow20. So each of those three Yellow entries feeds three
        /// brushes here.
        /// </summary>
        public static SolidColorBrush YellowBrand1 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow1, ColorsLegacy.YellowBrand1);

        public static SolidColorBrush YellowBrand10 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow1, ColorsLegacy.YellowBrand10);

        public static SolidColorBrush YellowBrand20 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow10, ColorsLegacy.YellowBrand20);

        public static SolidColorBrush YellowBrand30 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow10, ColorsLegacy.YellowBrand30);

        public static SolidColorBrush YellowBrand40 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow20, ColorsLegacy.YellowBrand40);

        /// <summary>
        /// YellowBrand50 is the last property. To keep the pattern every entry here follows, a new
        /// brush would pass the ColorsLegacy member of its own name as the second argument.
        /// </summary>
        public static SolidColorBrush YellowBrand50 => ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow20, ColorsLegacy.YellowBrand50);
    }
}
