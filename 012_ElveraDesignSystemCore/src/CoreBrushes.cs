/*
 * Exposes a fixed palette as WPF SolidColorBrush values, one static read-only property per named
 * shade. Each property is a one-line getter. It passes the same-named member of KnownCoreColors
 * and of CoreColors to ColorUtils.SolidColorBrushFromArgb and returns the brush that call
 * produces. Nothing is stored in this class and no setup call is needed first. Shades are grouped
 * by hue into ramps named by a numeric step, with White standing alone, and callers read them
 * directly, for example CoreBrushes.Teal40.
 */
using System.Windows.Media;

namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// Only static members are declared, and the private constructor at the end keeps outside code
    /// from creating an instance. Sealed keeps it from being subclassed, so the class works purely
    /// as a namespace-like holder of brush properties.
    /// </summary>
    public sealed class CoreBrushes
    {
        /// <summary>
        /// The Blue ramp has nine steps: 0, 10, 20, 30, 40, 60, 80, 90 and 100. There is no Blue50
        /// or Blue70, so code asking for those names fails to compile rather than falling back to a
        /// neighbouring shade. Because each property is expression-bodied (=&gt;),
        /// ColorUtils.SolidColorBrushFromArgb runs again on every read. Whether two reads of Blue0
        /// give the same brush object, and whether that brush is frozen and so usable off the UI
        /// thread, is decided inside ColorUtils and not here.
        /// </summary>
        public static SolidColorBrush Blue0 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Blue0, DesignSystem.Core.CoreColors.Blue0);
        public static SolidColorBrush Blue10 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Blue10, DesignSystem.Core.CoreColors.Blue10); 
        public static SolidColorBrush Blue20 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Blue20, DesignSystem.Core.CoreColors.Blue20);
        public static SolidColorBrush Blue30 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Blue30, DesignSystem.Core.CoreColors.Blue30);
        public static SolidColorBrush Blue40 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Blue40, DesignSystem.Core.CoreColors.Blue40);
        public static SolidColorBrush Blue60 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Blue60, DesignSystem.Core.CoreColors.Blue60);
        public static SolidColorBrush Blue80 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Blue80, DesignSystem.Core.CoreColors.Blue80);
        public static SolidColorBrush Blue90 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Blue90, DesignSystem.Core.CoreColors.Blue90);
        public static SolidColorBrush Blue100 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Blue100, DesignSystem.Core.CoreColors.Blue100);

        /// <summary>
        /// BlueGray is one of the two thirteen-step ramps. It adds the 5, 35, 50 and 70 steps to
        /// the nine used by the colour hues, giving 0, 5, 10, 20, 30, 35, 40, 50, 60, 70, 80, 90,
        /// 100. Code that loops over shade names cannot assume every hue offers the same steps,
        /// because BlueGray35 exists while Blue35 does not.
        /// </summary>
        public static SolidColorBrush BlueGray0 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray0, DesignSystem.Core.CoreColors.BlueGray0);
        public static SolidColorBrush BlueGray5 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray5, DesignSystem.Core.CoreColors.BlueGray5);
        public static SolidColorBrush BlueGray10 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray10, DesignSystem.Core.CoreColors.BlueGray10);
        public static SolidColorBrush BlueGray20 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray20, DesignSystem.Core.CoreColors.BlueGray20);
        public static SolidColorBrush BlueGray30 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray30, DesignSystem.Core.CoreColors.BlueGray30);
        public static SolidColorBrush BlueGray35 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray35, DesignSystem.Core.CoreColors.BlueGray35);
        public static SolidColorBrush BlueGray40 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray40, DesignSystem.Core.CoreColors.BlueGray40);
        public static SolidColorBrush BlueGray50 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray50, DesignSystem.Core.CoreColors.BlueGray50);
        public static SolidColorBrush BlueGray60 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray60, DesignSystem.Core.CoreColors.BlueGray60);
        public static SolidColorBrush BlueGray70 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray70, DesignSystem.Core.CoreColors.BlueGray70);
        public static SolidColorBrush BlueGray80 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray80, DesignSystem.Core.CoreColors.BlueGray80);
        public static SolidColorBrush BlueGray90 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray90, DesignSystem.Core.CoreColors.BlueGray90);
        public static SolidColorBrush BlueGray100 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.BlueGray100, DesignSystem.Core.CoreColors.BlueGray100);

        /// <summary>
        /// Gold follows the same nine-step pattern as Blue, without 50 or 70. As in every property
        /// here, the first argument comes from KnownCoreColors and the second from CoreColors, both
        /// under the property's own name. A new shade therefore needs a member with that exact name
        /// in both sources before a line like these will compile.
        /// </summary>
        public static SolidColorBrush Gold0 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Gold0, DesignSystem.Core.CoreColors.Gold0);
        public static SolidColorBrush Gold10 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Gold10, DesignSystem.Core.CoreColors.Gold10);
        public static SolidColorBrush Gold20 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Gold20, DesignSystem.Core.CoreColors.Gold20);
        public static SolidColorBrush Gold30 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Gold30, DesignSystem.Core.CoreColors.Gold30);
        public static SolidColorBrush Gold40 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Gold40, DesignSystem.Core.CoreColors.Gold40);
        public static SolidColorBrush Gold60 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Gold60, DesignSystem.Core.CoreColors.Gold60);
        public static SolidColorBrush Gold80 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Gold80, DesignSystem.Core.CoreColors.Gold80);
        public static SolidColorBrush Gold90 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Gold90, DesignSystem.Core.CoreColors.Gold90);
        public static SolidColorBrush Gold100 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Gold100, DesignSystem.Core.CoreColors.Gold100);

        /// <summary>
        /// Green keeps the nine-step pattern. Each getter pairs like-named members, so Green30
        /// reads KnownCoreColors.Green30 and CoreColors.Green30. Pointing one argument at a
        /// different shade would still compile, so a copy-paste slip in these lines fails silently
        /// rather than at build time.
        /// </summary>
        public static SolidColorBrush Green0 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Green0, DesignSystem.Core.CoreColors.Green0);
        public static SolidColorBrush Green10 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Green10, DesignSystem.Core.CoreColors.Green10);
        public static SolidColorBrush Green20 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Green20, DesignSystem.Core.CoreColors.Green20);
        public static SolidColorBrush Green30 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Green30, DesignSystem.Core.CoreColors.Green30);
        public static SolidColorBrush Green40 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Green40, DesignSystem.Core.CoreColors.Green40);
        public static SolidColorBrush Green60 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Green60, DesignSystem.Core.CoreColors.Green60);
        public static SolidColorBrush Green80 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Green80, DesignSystem.Core.CoreColors.Green80);
        public static SolidColorBrush Green90 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Green90, DesignSystem.Core.CoreColors.Green90);
        public static SolidColorBrush Green100 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Green100, DesignSystem.Core.CoreColors.Green100);

        /// <summary>
        /// Magenta uses the same nine steps as the other colour hues. Each value is computed on
        /// access rather than cached in a field, so a change in what KnownCoreColors or CoreColors
        /// supply for Magenta60 shows up at the next read of this property.
        /// </summary>
        public static SolidColorBrush Magenta0 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Magenta0, DesignSystem.Core.CoreColors.Magenta0);
        public static SolidColorBrush Magenta10 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Magenta10, DesignSystem.Core.CoreColors.Magenta10);
        public static SolidColorBrush Magenta20 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Magenta20, DesignSystem.Core.CoreColors.Magenta20);
        public static SolidColorBrush Magenta30 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Magenta30, DesignSystem.Core.CoreColors.Magenta30);
        public static SolidColorBrush Magenta40 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Magenta40, DesignSystem.Core.CoreColors.Magenta40);
        public static SolidColorBrush Magenta60 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Magenta60, DesignSystem.Core.CoreColors.Magenta60);
        public static SolidColorBrush Magenta80 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Magenta80, DesignSystem.Core.CoreColors.Magenta80);
        public static SolidColorBrush Magenta90 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Magenta90, DesignSystem.Core.CoreColors.Magenta90);
        public static SolidColorBrush Magenta100 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Magenta100, DesignSystem.Core.CoreColors.Magenta100);

        /// <summary>
        /// NeutralGray mirrors BlueGray's thirteen steps, including 5, 35, 50 and 70, so the two
        /// gray ramps can be swapped shade for shade. For example, BlueGray35 and NeutralGray35
        /// both exist, while no colour hue has a 35 step.
        /// </summary>
        public static SolidColorBrush NeutralGray0 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray0, DesignSystem.Core.CoreColors.NeutralGray0);
        public static SolidColorBrush NeutralGray5 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray5, DesignSystem.Core.CoreColors.NeutralGray5);
        public static SolidColorBrush NeutralGray10 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray10, DesignSystem.Core.CoreColors.NeutralGray10);
        public static SolidColorBrush NeutralGray20 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray20, DesignSystem.Core.CoreColors.NeutralGray20);
        public static SolidColorBrush NeutralGray30 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray30, DesignSystem.Core.CoreColors.NeutralGray30);
        public static SolidColorBrush NeutralGray35 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray35, DesignSystem.Core.CoreColors.NeutralGray35);
        public static SolidColorBrush NeutralGray40 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray40, DesignSystem.Core.CoreColors.NeutralGray40);
        public static SolidColorBrush NeutralGray50 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray50, DesignSystem.Core.CoreColors.NeutralGray50);
        public static SolidColorBrush NeutralGray60 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray60, DesignSystem.Core.CoreColors.NeutralGray60);
        public static SolidColorBrush NeutralGray70 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray70, DesignSystem.Core.CoreColors.NeutralGray70);
        public static SolidColorBrush NeutralGray80 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray80, DesignSystem.Core.CoreColors.NeutralGray80);
        public static SolidColorBrush NeutralGray90 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray90, DesignSystem.Core.CoreColors.NeutralGray90);
        public static SolidColorBrush NeutralGray100 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.NeutralGray100, DesignSystem.Core.CoreColors.NeutralGray100);

        /// <summary>
        /// Purple has the nine-step pattern. Any step missing from this list, such as Purple50, has
        /// no property at all, and the getter does no range check or nearest-step lookup of its
        /// own.
        /// </summary>
        public static SolidColorBrush Purple0 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Purple0, DesignSystem.Core.CoreColors.Purple0);
        public static SolidColorBrush Purple10 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Purple10, DesignSystem.Core.CoreColors.Purple10);
        public static SolidColorBrush Purple20 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Purple20, DesignSystem.Core.CoreColors.Purple20);
        public static SolidColorBrush Purple30 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Purple30, DesignSystem.Core.CoreColors.Purple30);
        public static SolidColorBrush Purple40 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Purple40, DesignSystem.Core.CoreColors.Purple40);
        public static SolidColorBrush Purple60 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Purple60, DesignSystem.Core.CoreColors.Purple60);
        public static SolidColorBrush Purple80 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Purple80, DesignSystem.Core.CoreColors.Purple80);
        public static SolidColorBrush Purple90 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Purple90, DesignSystem.Core.CoreColors.Purple90);
        public static SolidColorBrush Purple100 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Purple100, DesignSystem.Core.CoreColors.Purple100);

        /// <summary>
        /// Red has the same nine steps and the same argument pairing as the other colour hues, so
        /// Red0 through Red100 are found exactly as Blue0 through Blue100 are.
        /// </summary>
        public static SolidColorBrush Red0 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Red0, DesignSystem.Core.CoreColors.Red0);
        public static SolidColorBrush Red10 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Red10, DesignSystem.Core.CoreColors.Red10);
        public static SolidColorBrush Red20 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Red20, DesignSystem.Core.CoreColors.Red20);
        public static SolidColorBrush Red30 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Red30, DesignSystem.Core.CoreColors.Red30);
        public static SolidColorBrush Red40 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Red40, DesignSystem.Core.CoreColors.Red40);
        public static SolidColorBrush Red60 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Red60, DesignSystem.Core.CoreColors.Red60);
        public static SolidColorBrush Red80 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Red80, DesignSystem.Core.CoreColors.Red80);
        public static SolidColorBrush Red90 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Red90, DesignSystem.Core.CoreColors.Red90);
        public static SolidColorBrush Red100 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Red100, DesignSystem.Core.CoreColors.Red100);

        /// <summary>
        /// Teal is the last nine-step hue. Its getters differ from the Blue ones only in the member
        /// names handed to ColorUtils.SolidColorBrushFromArgb.
        /// </summary>
        public static SolidColorBrush Teal0 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Teal0, DesignSystem.Core.CoreColors.Teal0);
        public static SolidColorBrush Teal10 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Teal10, DesignSystem.Core.CoreColors.Teal10);
        public static SolidColorBrush Teal20 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Teal20, DesignSystem.Core.CoreColors.Teal20);
        public static SolidColorBrush Teal30 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Teal30, DesignSystem.Core.CoreColors.Teal30);
        public static SolidColorBrush Teal40 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Teal40, DesignSystem.Core.CoreColors.Teal40);
        public static SolidColorBrush Teal60 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Teal60, DesignSystem.Core.CoreColors.Teal60);
        public static SolidColorBrush Teal80 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Teal80, DesignSystem.Core.CoreColors.Teal80);
        public static SolidColorBrush Teal90 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Teal90, DesignSystem.Core.CoreColors.Teal90);
        public static SolidColorBrush Teal100 => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.Teal100, DesignSystem.Core.CoreColors.Teal100);

        /// <summary>
        /// White is the only shade outside a ramp and has no numeric step. Like the ramp shades, it
        /// is built from KnownCoreColors.White and CoreColors.White through the same factory call.
        /// </summary>
        public static SolidColorBrush White => ColorUtils.SolidColorBrushFromArgb(KnownCoreColors.White, DesignSystem.Core.CoreColors.White);

        /// <summary>
        /// Being private, the constructor is the only instance constructor, so no instance can be
        /// created from outside, and the empty body means nothing is initialised per instance. All
        /// behaviour lives in the static getters above.
        /// </summary>
        private CoreBrushes()
        {
            
        }
    }
}
