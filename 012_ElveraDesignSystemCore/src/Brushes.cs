/*
 * Exposes a fixed palette of WPF SolidColorBrush values as static read-only properties, one per
 * shade of each color family: Neutral, Green, Blue, Red, Yellow, Purple, Cyan, Sky, Indigo,
 * Magenta, Coral, YellowBrand and Lime. Every getter makes one call to
 * ColorUtils.SolidColorBrushFromArgb and returns that call's result unchanged. The call takes a
 * KnownColorsLegacy member first and a ColorsLegacy member second. The second argument always has
 * the same name as the property, while the first comes from a smaller set, so several properties
 * share one KnownColorsLegacy member. The class holds no fields or state, so no call order is
 * needed and each read of a property repeats the call.
 */
using System.Windows.Media;

namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// Sealed, with a private constructor and only static members, so it is never instantiated or
    /// subclassed. Its simple name is the same as System.Windows.Media.Brushes. Inside this
    /// namespace the name resolves to this class, but a file that imports both namespaces and
    /// writes Brushes unqualified fails to compile as ambiguous, so such callers must qualify the
    /// name.
    /// </summary>
    public sealed class Brushes
    {
        /// <summary>
        /// Private and empty so that no outside code can create an instance; every member is
        /// reached through the type name.
        /// </summary>
        private Brushes()
        {
        }

        /// <summary>
        /// The Neutral family runs from 90 down to 10 in steps of ten, then 1 and 0. No getter has
        /// a backing field, so nothing here caches: reading Neutral90 twice calls
        /// ColorUtils.SolidColorBrushFromArgb twice, and whether the two results are the same
        /// object depends on that method.
        /// </summary>
        public static SolidColorBrush Neutral90
        {
            get
            {
                // Argument order is fixed by the call: the KnownColorsLegacy member goes first and
                // the ColorsLegacy member second, and swapping them changes which value lands in
                // which parameter.
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral90, ColorsLegacy.Neutral90);
            }
        }

        public static SolidColorBrush Neutral80
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral80, ColorsLegacy.Neutral80);
            }
        }

        public static SolidColorBrush Neutral70
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral70, ColorsLegacy.Neutral70);
            }
        }

        public static SolidColorBrush Neutral60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral60, ColorsLegacy.Neutral60);
            }
        }

        public static SolidColorBrush Neutral50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral50, ColorsLegacy.Neutral50);
            }
        }

        public static SolidColorBrush Neutral40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral40, ColorsLegacy.Neutral40);
            }
        }

        public static SolidColorBrush Neutral30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral30, ColorsLegacy.Neutral30);
            }
        }

        /// <summary>
        /// Neutral90 through Neutral20 each pass the KnownColorsLegacy member of their own name, so
        /// changing any of those members affects only one property.
        /// </summary>
        public static SolidColorBrush Neutral20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral20, ColorsLegacy.Neutral20);
            }
        }

        /// <summary>
        /// Unlike its neighbors, Neutral10 passes KnownColorsLegacy.Neutral1 as its first argument,
        /// the same value Neutral1 passes below. Only the second argument, ColorsLegacy.Neutral10,
        /// tells the two apart, so editing KnownColorsLegacy.Neutral1 affects both properties.
        /// </summary>
        public static SolidColorBrush Neutral10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral1, ColorsLegacy.Neutral10);
            }
        }

        public static SolidColorBrush Neutral1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral1, ColorsLegacy.Neutral1);
            }
        }

        /// <summary>
        /// Neutral0 ends the family and is the only shade numbered 0 in this class.
        /// </summary>
        public static SolidColorBrush Neutral0
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Neutral0, ColorsLegacy.Neutral0);
            }
        }

        /// <summary>
        /// The Green family starts at 70; this class has no Green80 or Green90.
        /// </summary>
        public static SolidColorBrush Green70
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green70, ColorsLegacy.Green70);
            }
        }

        public static SolidColorBrush Green60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green60, ColorsLegacy.Green60);
            }
        }

        public static SolidColorBrush Green50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green50, ColorsLegacy.Green50);
            }
        }

        /// <summary>
        /// Green40's first argument, KnownColorsLegacy.Green40, is also passed by Lime50 and
        /// Lime40, so three brushes depend on it.
        /// </summary>
        public static SolidColorBrush Green40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green40, ColorsLegacy.Green40);
            }
        }

        /// <summary>
        /// Green30 passes KnownColorsLegacy.Green20 first, so Green30 and Green20 differ only in
        /// their ColorsLegacy argument.
        /// </summary>
        public static SolidColorBrush Green30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green20, ColorsLegacy.Green30);
            }
        }

        public static SolidColorBrush Green20
        {
            get
            {
                // KnownColorsLegacy.Green20 feeds this property, Green30 above and Lime30 further
                // down.
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green20, ColorsLegacy.Green20);
            }
        }

        /// <summary>
        /// KnownColorsLegacy.Green10 is shared with Lime20 and Lime10, and Green1 below likewise
        /// shares KnownColorsLegacy.Green1 with Lime1.
        /// </summary>
        public static SolidColorBrush Green10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green10, ColorsLegacy.Green10);
            }
        }

        public static SolidColorBrush Green1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green1, ColorsLegacy.Green1);
            }
        }

        public static SolidColorBrush Blue70
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue70, ColorsLegacy.Blue70);
            }
        }

        public static SolidColorBrush Blue60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue60, ColorsLegacy.Blue60);
            }
        }

        /// <summary>
        /// Blue50 passes KnownColorsLegacy.Blue40 first, the same value Blue40 passes, while
        /// ColorsLegacy.Blue50 keeps it a separate entry through the second argument.
        /// </summary>
        public static SolidColorBrush Blue50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue40, ColorsLegacy.Blue50);
            }
        }

        public static SolidColorBrush Blue40
        {
            get
            {
                // Blue40 and Blue50 share this first argument; every other Blue shade passes the
                // KnownColorsLegacy member of its own name.
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue40, ColorsLegacy.Blue40);
            }
        }

        public static SolidColorBrush Blue30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue30, ColorsLegacy.Blue30);
            }
        }

        public static SolidColorBrush Blue20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue20, ColorsLegacy.Blue20);
            }
        }

        public static SolidColorBrush Blue10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue10, ColorsLegacy.Blue10);
            }
        }

        public static SolidColorBrush Blue1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Blue1, ColorsLegacy.Blue1);
            }
        }

        /// <summary>
        /// Only Red70 and Red20 take a Red member of KnownColorsLegacy; the other Red shades take
        /// Coral members as their first argument.
        /// </summary>
        public static SolidColorBrush Red70
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Red70, ColorsLegacy.Red70);
            }
        }

        /// <summary>
        /// Red60 and Red50 both pass KnownColorsLegacy.Coral60, which is also the first argument of
        /// the Coral60 property further down, so three properties share it.
        /// </summary>
        public static SolidColorBrush Red60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral60, ColorsLegacy.Red60);
            }
        }

        public static SolidColorBrush Red50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral60, ColorsLegacy.Red50);
            }
        }

        /// <summary>
        /// Red40 shares KnownColorsLegacy.Coral50 with the Coral50 property.
        /// </summary>
        public static SolidColorBrush Red40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral50, ColorsLegacy.Red40);
            }
        }

        /// <summary>
        /// KnownColorsLegacy.Coral30 is passed here and by both Coral40 and Coral30, so a change to
        /// it affects three brushes.
        /// </summary>
        public static SolidColorBrush Red30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral30, ColorsLegacy.Red30);
            }
        }

        /// <summary>
        /// Red20 passes KnownColorsLegacy.Red20, which no other property in this class uses.
        /// </summary>
        public static SolidColorBrush Red20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Red20, ColorsLegacy.Red20);
            }
        }

        /// <summary>
        /// Red10 and Red1 share KnownColorsLegacy.Coral10 and Coral1 with the Coral10 and Coral1
        /// properties.
        /// </summary>
        public static SolidColorBrush Red10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral10, ColorsLegacy.Red10);
            }
        }

        public static SolidColorBrush Red1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral1, ColorsLegacy.Red1);
            }
        }

        /// <summary>
        /// The Yellow family starts at 80, higher than every other family except Neutral.
        /// </summary>
        public static SolidColorBrush Yellow80
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow80, ColorsLegacy.Yellow80);
            }
        }

        public static SolidColorBrush Yellow70
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow70, ColorsLegacy.Yellow70);
            }
        }

        /// <summary>
        /// Yellow60 and Yellow50 pass the same first argument, KnownColorsLegacy.Yellow50. Yellow40
        /// and Yellow30 likewise share KnownColorsLegacy.Yellow30.
        /// </summary>
        public static SolidColorBrush Yellow60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow50, ColorsLegacy.Yellow60);
            }
        }

        public static SolidColorBrush Yellow50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow50, ColorsLegacy.Yellow50);
            }
        }

        public static SolidColorBrush Yellow40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow30, ColorsLegacy.Yellow40);
            }
        }

        public static SolidColorBrush Yellow30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow30, ColorsLegacy.Yellow30);
            }
        }

        /// <summary>
        /// KnownColorsLegacy.Yellow20, Yellow10 and Yellow1 are each also passed by two YellowBrand
        /// properties, so each of these three values feeds three brushes in total.
        /// </summary>
        public static SolidColorBrush Yellow20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow20, ColorsLegacy.Yellow20);
            }
        }

        public static SolidColorBrush Yellow10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow10, ColorsLegacy.Yellow10);
            }
        }

        public static SolidColorBrush Yellow1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow1, ColorsLegacy.Yellow1);
            }
        }

        /// <summary>
        /// No Purple property takes a Purple member of KnownColorsLegacy; all seven take Indigo
        /// members. Purple60 and Purple50 share Indigo60, Purple40 and Purple30 share Indigo40, and
        /// Purple20, Purple10 and Purple1 map to Indigo30, Indigo10 and Indigo1.
        /// </summary>
        public static SolidColorBrush Purple60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo60, ColorsLegacy.Purple60);
            }
        }

        public static SolidColorBrush Purple50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo60, ColorsLegacy.Purple50);
            }
        }

        public static SolidColorBrush Purple40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo40, ColorsLegacy.Purple40);
            }
        }

        public static SolidColorBrush Purple30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo40, ColorsLegacy.Purple30);
            }
        }

        public static SolidColorBrush Purple20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo30, ColorsLegacy.Purple20);
            }
        }

        public static SolidColorBrush Purple10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo10, ColorsLegacy.Purple10);
            }
        }

        public static SolidColorBrush Purple1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo1, ColorsLegacy.Purple1);
            }
        }

        /// <summary>
        /// Cyan60's first argument, KnownColorsLegacy.Cyan60, is also passed by Sky50 and Sky40.
        /// </summary>
        public static SolidColorBrush Cyan60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan60, ColorsLegacy.Cyan60);
            }
        }

        /// <summary>
        /// Cyan50 passes KnownColorsLegacy.Cyan40, the same value used by Cyan40 and Sky30.
        /// </summary>
        public static SolidColorBrush Cyan50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan40, ColorsLegacy.Cyan50);
            }
        }

        public static SolidColorBrush Cyan40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan40, ColorsLegacy.Cyan40);
            }
        }

        public static SolidColorBrush Cyan30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan30, ColorsLegacy.Cyan30);
            }
        }

        public static SolidColorBrush Cyan20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan20, ColorsLegacy.Cyan20);
            }
        }

        /// <summary>
        /// Cyan10 passes KnownColorsLegacy.Cyan1, which is also the first argument of Cyan1 and
        /// Sky1. No property here passes a Cyan10 member of KnownColorsLegacy.
        /// </summary>
        public static SolidColorBrush Cyan10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan1, ColorsLegacy.Cyan10);
            }
        }

        public static SolidColorBrush Cyan1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan1, ColorsLegacy.Cyan1);
            }
        }

        /// <summary>
        /// Sky70 and Sky60 are the only Sky shades that pass a Sky member of KnownColorsLegacy.
        /// Sky50 and Sky40 both map to Cyan60, Sky30 to Cyan40, Sky20 to Cyan30, Sky10 to Cyan20
        /// and Sky1 to Cyan1.
        /// </summary>
        public static SolidColorBrush Sky70
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Sky70, ColorsLegacy.Sky70);
            }
        }

        public static SolidColorBrush Sky60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Sky60, ColorsLegacy.Sky60);
            }
        }

        public static SolidColorBrush Sky50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan60, ColorsLegacy.Sky50);
            }
        }

        public static SolidColorBrush Sky40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan60, ColorsLegacy.Sky40);
            }
        }

        public static SolidColorBrush Sky30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan40, ColorsLegacy.Sky30);
            }
        }

        public static SolidColorBrush Sky20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan30, ColorsLegacy.Sky20);
            }
        }

        public static SolidColorBrush Sky10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan20, ColorsLegacy.Sky10);
            }
        }

        public static SolidColorBrush Sky1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Cyan1, ColorsLegacy.Sky1);
            }
        }

        /// <summary>
        /// Indigo70 passes KnownColorsLegacy.Indigo70, which no Purple property uses.
        /// </summary>
        public static SolidColorBrush Indigo70
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo70, ColorsLegacy.Indigo70);
            }
        }

        /// <summary>
        /// Indigo60's first argument is also passed by Purple60 and Purple50.
        /// </summary>
        public static SolidColorBrush Indigo60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo60, ColorsLegacy.Indigo60);
            }
        }

        /// <summary>
        /// Indigo50 passes KnownColorsLegacy.Indigo40 first, so Indigo50, Indigo40, Purple40 and
        /// Purple30 all share that one value.
        /// </summary>
        public static SolidColorBrush Indigo50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo40, ColorsLegacy.Indigo50);
            }
        }

        public static SolidColorBrush Indigo40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo40, ColorsLegacy.Indigo40);
            }
        }

        public static SolidColorBrush Indigo30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo30, ColorsLegacy.Indigo30);
            }
        }

        /// <summary>
        /// Indigo20's first argument, KnownColorsLegacy.Indigo20, is passed by no other property in
        /// this class.
        /// </summary>
        public static SolidColorBrush Indigo20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo20, ColorsLegacy.Indigo20);
            }
        }

        public static SolidColorBrush Indigo10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo10, ColorsLegacy.Indigo10);
            }
        }

        public static SolidColorBrush Indigo1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Indigo1, ColorsLegacy.Indigo1);
            }
        }

        /// <summary>
        /// Magenta has six shades here: 70, 60, 40, 30, 10 and 1; there is no Magenta50 or
        /// Magenta20 property.
        /// </summary>
        public static SolidColorBrush Magenta70
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta70, ColorsLegacy.Magenta70);
            }
        }

        public static SolidColorBrush Magenta60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta60, ColorsLegacy.Magenta60);
            }
        }

        /// <summary>
        /// Magenta40 passes KnownColorsLegacy.Magenta30, the same first argument as Magenta30.
        /// </summary>
        public static SolidColorBrush Magenta40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta30, ColorsLegacy.Magenta40);
            }
        }

        public static SolidColorBrush Magenta30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta30, ColorsLegacy.Magenta30);
            }
        }

        public static SolidColorBrush Magenta10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta10, ColorsLegacy.Magenta10);
            }
        }

        public static SolidColorBrush Magenta1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Magenta1, ColorsLegacy.Magenta1);
            }
        }

        /// <summary>
        /// Coral has six shades here, 60, 50, 40, 30, 10 and 1, with no Coral20. Every Coral member
        /// of KnownColorsLegacy used below is also passed by one of the Red properties above.
        /// </summary>
        public static SolidColorBrush Coral60
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral60, ColorsLegacy.Coral60);
            }
        }

        public static SolidColorBrush Coral50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral50, ColorsLegacy.Coral50);
            }
        }

        /// <summary>
        /// Coral40 passes KnownColorsLegacy.Coral30, so Coral40, Coral30 and Red30 share one first
        /// argument.
        /// </summary>
        public static SolidColorBrush Coral40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral30, ColorsLegacy.Coral40);
            }
        }

        public static SolidColorBrush Coral30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral30, ColorsLegacy.Coral30);
            }
        }

        public static SolidColorBrush Coral10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral10, ColorsLegacy.Coral10);
            }
        }

        public static SolidColorBrush Coral1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Coral1, ColorsLegacy.Coral1);
            }
        }

        /// <summary>
        /// YellowBrand shades map two at a time onto Yellow members of KnownColorsLegacy: 50 and 40
        /// onto Yellow20, 30 and 20 onto Yellow10, and 10 and 1 onto Yellow1.
        /// </summary>
        public static SolidColorBrush YellowBrand50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow20, ColorsLegacy.YellowBrand50);
            }
        }

        public static SolidColorBrush YellowBrand40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow20, ColorsLegacy.YellowBrand40);
            }
        }

        public static SolidColorBrush YellowBrand30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow10, ColorsLegacy.YellowBrand30);
            }
        }

        public static SolidColorBrush YellowBrand20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow10, ColorsLegacy.YellowBrand20);
            }
        }

        public static SolidColorBrush YellowBrand10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow1, ColorsLegacy.YellowBrand10);
            }
        }

        public static SolidColorBrush YellowBrand1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Yellow1, ColorsLegacy.YellowBrand1);
            }
        }

        /// <summary>
        /// Lime shades take Green members of KnownColorsLegacy: Lime50 and Lime40 map onto Green40,
        /// Lime30 onto Green20, Lime20 and Lime10 onto Green10, and Lime1 onto Green1.
        /// </summary>
        public static SolidColorBrush Lime50
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green40, ColorsLegacy.Lime50);
            }
        }

        public static SolidColorBrush Lime40
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green40, ColorsLegacy.Lime40);
            }
        }

        public static SolidColorBrush Lime30
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green20, ColorsLegacy.Lime30);
            }
        }

        public static SolidColorBrush Lime20
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green10, ColorsLegacy.Lime20);
            }
        }

        public static SolidColorBrush Lime10
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green10, ColorsLegacy.Lime10);
            }
        }

        /// <summary>
        /// Lime1 is the last property. Nothing else in this class lists the properties, so adding a
        /// shade means adding one more getter of the same shape, with no other member here to
        /// update.
        /// </summary>
        public static SolidColorBrush Lime1
        {
            get
            {
                return ColorUtils.SolidColorBrushFromArgb(KnownColorsLegacy.Green1, ColorsLegacy.Lime1);
            }
        }
    }
}
