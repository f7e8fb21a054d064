/*
 * Exposes the design system's core palette as WPF SolidColorBrush values, one static read-only
 * property per color family and step, grouped into thirteen families from Neutral to Lime. Every
 * getter forwards to DskKnownColors.SolidColorBrushFromArgb. Each call passes a DskKnownColor
 * member together with the DskColors member of the same name prefixed with Core, so building the
 * brush is left to that helper and the color values come from DskColors. The class holds no fields
 * or state of its own, so any reuse or caching of brushes is decided inside the helper, not here.
 */
using System.Windows.Media;

namespace Elvera.DesignSystem.Core.Styles
{
    /// <summary>
    /// Sealed with only a private constructor, so the type serves purely as a holder of static
    /// brushes: nothing can derive from it, code outside cannot create an instance, and all 98
    /// properties are read as DskBrushes.Name.
    /// </summary>
    public sealed class DskBrushes
    {
        /// <summary>
        /// Private parameterless constructor with an empty body; declaring it replaces the
        /// compiler's implicit public constructor, which is what stops outside code from writing
        /// new DskBrushes().
        /// </summary>
        DskBrushes()
        {
        }

        #region Neutral
        /// <summary>
        /// Each property here has a getter body rather than a stored field, so every read calls
        /// SolidColorBrushFromArgb again; whether two reads of Neutral90 yield the same brush
        /// object depends on that helper. Neutral is the largest family, with eleven steps: 90, 80,
        /// 70, 60, 50, 40, 30, 20, 10, 1 and 0, listed from the highest suffix down.
        /// </summary>
        public static SolidColorBrush Neutral90 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral90, DskColors.CoreNeutral90); } }
        public static SolidColorBrush Neutral80 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral80, DskColors.CoreNeutral80); } }
        public static SolidColorBrush Neutral70 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral70, DskColors.CoreNeutral70); } }
        public static SolidColorBrush Neutral60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral60, DskColors.CoreNeutral60); } }
        public static SolidColorBrush Neutral50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral50, DskColors.CoreNeutral50); } }
        public static SolidColorBrush Neutral40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral40, DskColors.CoreNeutral40); } }
        public static SolidColorBrush Neutral30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral30, DskColors.CoreNeutral30); } }
        public static SolidColorBrush Neutral20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral20, DskColors.CoreNeutral20); } }
        public static SolidColorBrush Neutral10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral10, DskColors.CoreNeutral10); } }
        public static SolidColorBrush Neutral1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral1, DskColors.CoreNeutral1); } }
        /// <summary>
        /// Neutral0 is the only property in the class with a 0 suffix; every other family, Neutral
        /// included, also has a 1 step as its lowest before this one.
        /// </summary>
        public static SolidColorBrush Neutral0 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Neutral0, DskColors.CoreNeutral0); } }

        #endregion Neutral
        #region Green
        /// <summary>
        /// Green runs from 70 down to 1 in eight steps (70, 60, 50, 40, 30, 20, 10, 1). The pattern
        /// to keep when editing is that both arguments name the same family and step, as Green40
        /// passes DskKnownColor.Green40 with DskColors.CoreGreen40; the compiler cannot check that
        /// pairing, so passing Green40 with CoreGreen30 would still build while the property hands
        /// the helper mismatched arguments.
        /// </summary>
        public static SolidColorBrush Green70 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Green70, DskColors.CoreGreen70); } }
        public static SolidColorBrush Green60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Green60, DskColors.CoreGreen60); } }
        public static SolidColorBrush Green50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Green50, DskColors.CoreGreen50); } }
        public static SolidColorBrush Green40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Green40, DskColors.CoreGreen40); } }
        public static SolidColorBrush Green30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Green30, DskColors.CoreGreen30); } }
        public static SolidColorBrush Green20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Green20, DskColors.CoreGreen20); } }
        public static SolidColorBrush Green10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Green10, DskColors.CoreGreen10); } }
        public static SolidColorBrush Green1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Green1, DskColors.CoreGreen1); } }

        #endregion Green
        #region Blue
        /// <summary>
        /// Blue uses the same eight steps as Green and Red, 70, 60, 50, 40, 30, 20, 10 and 1, so a
        /// caller switching between these families can keep the same suffix.
        /// </summary>
        public static SolidColorBrush Blue70 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Blue70, DskColors.CoreBlue70); } }
        public static SolidColorBrush Blue60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Blue60, DskColors.CoreBlue60); } }
        public static SolidColorBrush Blue50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Blue50, DskColors.CoreBlue50); } }
        public static SolidColorBrush Blue40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Blue40, DskColors.CoreBlue40); } }
        public static SolidColorBrush Blue30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Blue30, DskColors.CoreBlue30); } }
        public static SolidColorBrush Blue20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Blue20, DskColors.CoreBlue20); } }
        public static SolidColorBrush Blue10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Blue10, DskColors.CoreBlue10); } }
        public static SolidColorBrush Blue1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Blue1, DskColors.CoreBlue1); } }

        #endregion Blue
        #region Red
        /// <summary>
        /// Red matches Blue step for step. Adding a step here means adding a DskKnownColor.Red
        /// member and a DskColors.CoreRed member with the same suffix first, because the getter
        /// references both by name and will not compile without them.
        /// </summary>
        public static SolidColorBrush Red70 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Red70, DskColors.CoreRed70); } }
        public static SolidColorBrush Red60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Red60, DskColors.CoreRed60); } }
        public static SolidColorBrush Red50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Red50, DskColors.CoreRed50); } }
        public static SolidColorBrush Red40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Red40, DskColors.CoreRed40); } }
        public static SolidColorBrush Red30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Red30, DskColors.CoreRed30); } }
        public static SolidColorBrush Red20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Red20, DskColors.CoreRed20); } }
        public static SolidColorBrush Red10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Red10, DskColors.CoreRed10); } }
        public static SolidColorBrush Red1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Red1, DskColors.CoreRed1); } }

        #endregion Red
        #region Yellow
        /// <summary>
        /// Yellow has nine steps, one more than Green, Blue or Red, because it starts at 80: 80,
        /// 70, 60, 50, 40, 30, 20, 10 and 1. Yellow80 exists while Green80 does not, so code that
        /// picks a suffix generically cannot assume every family has it.
        /// </summary>
        public static SolidColorBrush Yellow80 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Yellow80, DskColors.CoreYellow80); } }
        public static SolidColorBrush Yellow70 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Yellow70, DskColors.CoreYellow70); } }
        public static SolidColorBrush Yellow60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Yellow60, DskColors.CoreYellow60); } }
        public static SolidColorBrush Yellow50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Yellow50, DskColors.CoreYellow50); } }
        public static SolidColorBrush Yellow40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Yellow40, DskColors.CoreYellow40); } }
        public static SolidColorBrush Yellow30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Yellow30, DskColors.CoreYellow30); } }
        public static SolidColorBrush Yellow20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Yellow20, DskColors.CoreYellow20); } }
        public static SolidColorBrush Yellow10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Yellow10, DskColors.CoreYellow10); } }
        public static SolidColorBrush Yellow1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Yellow1, DskColors.CoreYellow1); } }

        #endregion Yellow
        #region Purple
        /// <summary>
        /// Purple tops out at 60 and has seven steps: 60, 50, 40, 30, 20, 10 and 1, so there is no
        /// Purple70 property.
        /// </summary>
        public static SolidColorBrush Purple60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Purple60, DskColors.CorePurple60); } }
        public static SolidColorBrush Purple50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Purple50, DskColors.CorePurple50); } }
        public static SolidColorBrush Purple40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Purple40, DskColors.CorePurple40); } }
        public static SolidColorBrush Purple30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Purple30, DskColors.CorePurple30); } }
        public static SolidColorBrush Purple20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Purple20, DskColors.CorePurple20); } }
        public static SolidColorBrush Purple10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Purple10, DskColors.CorePurple10); } }
        public static SolidColorBrush Purple1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Purple1, DskColors.CorePurple1); } }

        #endregion Purple
        #region Cyan
        /// <summary>
        /// Cyan mirrors the seven Purple steps, 60 down to 1.
        /// </summary>
        public static SolidColorBrush Cyan60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Cyan60, DskColors.CoreCyan60); } }
        public static SolidColorBrush Cyan50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Cyan50, DskColors.CoreCyan50); } }
        public static SolidColorBrush Cyan40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Cyan40, DskColors.CoreCyan40); } }
        public static SolidColorBrush Cyan30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Cyan30, DskColors.CoreCyan30); } }
        public static SolidColorBrush Cyan20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Cyan20, DskColors.CoreCyan20); } }
        public static SolidColorBrush Cyan10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Cyan10, DskColors.CoreCyan10); } }
        public static SolidColorBrush Cyan1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Cyan1, DskColors.CoreCyan1); } }

        #endregion Cyan
        #region Sky
        /// <summary>
        /// Sky returns to the eight-step range from 70 through 1, the same set of suffixes as
        /// Green, Blue, Red and Indigo.
        /// </summary>
        public static SolidColorBrush Sky70 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Sky70, DskColors.CoreSky70); } }
        public static SolidColorBrush Sky60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Sky60, DskColors.CoreSky60); } }
        public static SolidColorBrush Sky50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Sky50, DskColors.CoreSky50); } }
        public static SolidColorBrush Sky40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Sky40, DskColors.CoreSky40); } }
        public static SolidColorBrush Sky30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Sky30, DskColors.CoreSky30); } }
        public static SolidColorBrush Sky20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Sky20, DskColors.CoreSky20); } }
        public static SolidColorBrush Sky10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Sky10, DskColors.CoreSky10); } }
        public static SolidColorBrush Sky1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Sky1, DskColors.CoreSky1); } }

        #endregion Sky
        #region Indigo
        /// <summary>
        /// Indigo has the eight steps 70, 60, 50, 40, 30, 20, 10 and 1. As in every family,
        /// properties are listed by descending suffix; the order has no effect on behaviour, since
        /// each is an independent static getter.
        /// </summary>
        public static SolidColorBrush Indigo70 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Indigo70, DskColors.CoreIndigo70); } }
        public static SolidColorBrush Indigo60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Indigo60, DskColors.CoreIndigo60); } }
        public static SolidColorBrush Indigo50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Indigo50, DskColors.CoreIndigo50); } }
        public static SolidColorBrush Indigo40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Indigo40, DskColors.CoreIndigo40); } }
        public static SolidColorBrush Indigo30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Indigo30, DskColors.CoreIndigo30); } }
        public static SolidColorBrush Indigo20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Indigo20, DskColors.CoreIndigo20); } }
        public static SolidColorBrush Indigo10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Indigo10, DskColors.CoreIndigo10); } }
        public static SolidColorBrush Indigo1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Indigo1, DskColors.CoreIndigo1); } }

        #endregion Indigo
        #region Magenta
        /// <summary>
        /// Magenta skips suffixes: its six steps are 70, 60, 40, 30, 10 and 1, so Magenta50 and
        /// Magenta20 are not members of this class and referencing them is a compile error.
        /// </summary>
        public static SolidColorBrush Magenta70 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Magenta70, DskColors.CoreMagenta70); } }
        public static SolidColorBrush Magenta60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Magenta60, DskColors.CoreMagenta60); } }
        public static SolidColorBrush Magenta40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Magenta40, DskColors.CoreMagenta40); } }
        public static SolidColorBrush Magenta30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Magenta30, DskColors.CoreMagenta30); } }
        public static SolidColorBrush Magenta10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Magenta10, DskColors.CoreMagenta10); } }
        public static SolidColorBrush Magenta1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Magenta1, DskColors.CoreMagenta1); } }

        #endregion Magenta
        #region Coral
        /// <summary>
        /// Coral has six steps, 60, 50, 40, 30, 10 and 1. Its 20 step is absent, unlike Purple and
        /// Cyan, which also start at 60 but include 20.
        /// </summary>
        public static SolidColorBrush Coral60 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Coral60, DskColors.CoreCoral60); } }
        public static SolidColorBrush Coral50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Coral50, DskColors.CoreCoral50); } }
        public static SolidColorBrush Coral40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Coral40, DskColors.CoreCoral40); } }
        public static SolidColorBrush Coral30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Coral30, DskColors.CoreCoral30); } }
        public static SolidColorBrush Coral10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Coral10, DskColors.CoreCoral10); } }
        public static SolidColorBrush Coral1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Coral1, DskColors.CoreCoral1); } }

        #endregion Coral
        #region YellowBrand
        /// <summary>
        /// YellowBrand is a family separate from Yellow, with its own DskKnownColor members and
        /// DskColors.CoreYellowBrand values, covering 50, 40, 30, 20, 10 and 1. The two families
        /// are fetched with different arguments, so a shared suffix such as 30 does not tie
        /// YellowBrand30 to Yellow30.
        /// </summary>
        public static SolidColorBrush YellowBrand50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.YellowBrand50, DskColors.CoreYellowBrand50); } }
        public static SolidColorBrush YellowBrand40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.YellowBrand40, DskColors.CoreYellowBrand40); } }
        public static SolidColorBrush YellowBrand30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.YellowBrand30, DskColors.CoreYellowBrand30); } }
        public static SolidColorBrush YellowBrand20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.YellowBrand20, DskColors.CoreYellowBrand20); } }
        public static SolidColorBrush YellowBrand10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.YellowBrand10, DskColors.CoreYellowBrand10); } }
        public static SolidColorBrush YellowBrand1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.YellowBrand1, DskColors.CoreYellowBrand1); } }

        #endregion YellowBrand
        #region Lime
        /// <summary>
        /// Lime, the last family, has the same six steps as YellowBrand, 50 down to 1, bringing the
        /// class to 98 brush properties across thirteen families.
        /// </summary>
        public static SolidColorBrush Lime50 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Lime50, DskColors.CoreLime50); } }
        public static SolidColorBrush Lime40 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Lime40, DskColors.CoreLime40); } }
        public static SolidColorBrush Lime30 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Lime30, DskColors.CoreLime30); } }
        public static SolidColorBrush Lime20 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Lime20, DskColors.CoreLime20); } }
        public static SolidColorBrush Lime10 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Lime10, DskColors.CoreLime10); } }
        public static SolidColorBrush Lime1 { get { return DskKnownColors.SolidColorBrushFromArgb(DskKnownColor.Lime1, DskColors.CoreLime1); } }

        #endregion Lime
    }
}
