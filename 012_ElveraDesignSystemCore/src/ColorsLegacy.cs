using System.Windows.Media;

namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// Defines colors.
    /// </summary>
    public sealed class ColorsLegacy
    {
        /// <summary>
        /// The private constructor means the class is never instantiated; every shade is read
        /// through a static property.
        /// </summary>
        private ColorsLegacy() { }

        /// <summary>
        /// Gets the Blue1 color.
        /// </summary>
        public static Color Blue1
        {
            // Every shade uses alpha 255, so all colours in this palette are fully opaque. Color
            // is a struct, so each call returns an independent value and callers cannot alter the
            // palette.
            get { return Color.FromArgb(255, 229, 235, 255); }
        }

        /// <summary>
        /// Gets the Blue10 color.
        /// </summary>
        public static Color Blue10
        {
            // Shades are listed per hue in rising suffix order, with 1 the lightest and higher
            // numbers darker. Blue1 (229, 235, 255) against Blue70 (2, 40, 158) shows the range.
            get { return Color.FromArgb(255, 215, 224, 254); }
        }

        /// <summary>
        /// Gets the Blue20 color.
        /// </summary>
        public static Color Blue20
        {
            get { return Color.FromArgb(255, 184, 200, 251); }
        }

        /// <summary>
        /// Gets the Blue30 color.
        /// </summary>
        public static Color Blue30
        {
            get { return Color.FromArgb(255, 140, 166, 246); }
        }

        /// <summary>
        /// Gets the Blue40 color.
        /// </summary>
        public static Color Blue40
        {
            // Blue40 and Blue50 return the same RGB value (86, 121, 232). They are separate
            // literals, so changing one does not change the other.
            get { return Color.FromArgb(255, 86, 121, 232); }
        }

        /// <summary>
        /// Gets the Blue50 color.
        /// </summary>
        public static Color Blue50
        {
            get { return Color.FromArgb(255, 86, 121, 232); }
        }

        /// <summary>
        /// Gets the Blue60 color.
        /// </summary>
        public static Color Blue60
        {
            get { return Color.FromArgb(255, 37, 81, 218); }
        }

        /// <summary>
        /// Gets the Blue70 color.
        /// </summary>
        public static Color Blue70
        {
            get { return Color.FromArgb(255, 2, 40, 158); }
        }

        /// <summary>
        /// Gets the Coral1 color.
        /// </summary>
        public static Color Coral1
        {
            // Coral1 and Coral10 match Red1 and Red10 channel for channel. Editing one hue does
            // not carry over to the other.
            get { return Color.FromArgb(255, 255, 235, 238); }
        }

        /// <summary>
        /// Gets the Coral10 color.
        /// </summary>
        public static Color Coral10
        {
            get { return Color.FromArgb(255, 254, 205, 213); }
        }

        /// <summary>
        /// Gets the Coral30 color.
        /// </summary>
        public static Color Coral30
        {
            // Coral30 and Coral40 both return (241, 118, 138), which is also the value of Red30.
            get { return Color.FromArgb(255, 241, 118, 138); }
        }

        /// <summary>
        /// Gets the Coral40 color.
        /// </summary>
        public static Color Coral40
        {
            get { return Color.FromArgb(255, 241, 118, 138); }
        }

        /// <summary>
        /// Gets the Coral50 color.
        /// </summary>
        public static Color Coral50
        {
            // Coral50 equals Red40 and Coral60 equals Red50. The Coral suffixes sit one step off
            // from the Red ones for the same colour.
            get { return Color.FromArgb(255, 229, 66, 92); }
        }

        /// <summary>
        /// Gets the Coral60 color.
        /// </summary>
        public static Color Coral60
        {
            get { return Color.FromArgb(255, 211, 19, 50); }
        }

        /// <summary>
        /// Gets the Cyan1 color.
        /// </summary>
        public static Color Cyan1
        {
            // Cyan1 and Cyan10 are the same value (224, 252, 255), which Sky1 also returns.
            get { return Color.FromArgb(255, 224, 252, 255); }
        }

        /// <summary>
        /// Gets the Cyan10 color.
        /// </summary>
        public static Color Cyan10
        {
            get { return Color.FromArgb(255, 224, 252, 255); }
        }

        /// <summary>
        /// Gets the Cyan20 color.
        /// </summary>
        public static Color Cyan20
        {
            get { return Color.FromArgb(255, 178, 244, 250); }
        }

        /// <summary>
        /// Gets the Cyan30 color.
        /// </summary>
        public static Color Cyan30
        {
            get { return Color.FromArgb(255, 125, 229, 239); }
        }

        /// <summary>
        /// Gets the Cyan40 color.
        /// </summary>
        public static Color Cyan40
        {
            // Cyan40 and Cyan50 both return (42, 198, 213), the same as Sky30.
            get { return Color.FromArgb(255, 42, 198, 213); }
        }

        /// <summary>
        /// Gets the Cyan50 color.
        /// </summary>
        public static Color Cyan50
        {
            get { return Color.FromArgb(255, 42, 198, 213); }
        }

        /// <summary>
        /// Gets the Cyan60 color.
        /// </summary>
        public static Color Cyan60
        {
            get { return Color.FromArgb(255, 28, 165, 178); }
        }

        /// <summary>
        /// Gets the Green1 color.
        /// </summary>
        public static Color Green1
        {
            // Green1, Green10, Green30 and Green40 share their values with Lime1, Lime10, Lime30
            // and Lime40. These are independent literals.
            get { return Color.FromArgb(255, 224, 255, 248); }
        }

        /// <summary>
        /// Gets the Green10 color.
        /// </summary>
        public static Color Green10
        {
            get { return Color.FromArgb(255, 190, 253, 239); }
        }

        /// <summary>
        /// Gets the Green20 color.
        /// </summary>
        public static Color Green20
        {
            // Green20 and Green30 return the same value (124, 244, 216).
            get { return Color.FromArgb(255, 124, 244, 216); }
        }

        /// <summary>
        /// Gets the Green30 color.
        /// </summary>
        public static Color Green30
        {
            get { return Color.FromArgb(255, 124, 244, 216); }
        }

        /// <summary>
        /// Gets the Green40 color.
        /// </summary>
        public static Color Green40
        {
            get { return Color.FromArgb(255, 24, 231, 183); }
        }

        /// <summary>
        /// Gets the Green50 color.
        /// </summary>
        public static Color Green50
        {
            get { return Color.FromArgb(255, 16, 192, 151); }
        }

        /// <summary>
        /// Gets the Green60 color.
        /// </summary>
        public static Color Green60
        {
            get { return Color.FromArgb(255, 10, 154, 120); }
        }

        /// <summary>
        /// Gets the Green70 color.
        /// </summary>
        public static Color Green70
        {
            get { return Color.FromArgb(255, 5, 115, 90); }
        }

        /// <summary>
        /// Gets the Indigo1 color.
        /// </summary>
        public static Color Indigo1
        {
            // The Indigo shades share values with Purple, but at shifted suffixes. For example,
            // Indigo30 equals Purple20 and Indigo40 equals Purple30.
            get { return Color.FromArgb(255, 243, 224, 255); }
        }

        /// <summary>
        /// Gets the Indigo10 color.
        /// </summary>
        public static Color Indigo10
        {
            get { return Color.FromArgb(255, 230, 204, 251); }
        }

        /// <summary>
        /// Gets the Indigo20 color.
        /// </summary>
        public static Color Indigo20
        {
            get { return Color.FromArgb(255, 218, 186, 242); }
        }

        /// <summary>
        /// Gets the Indigo30 color.
        /// </summary>
        public static Color Indigo30
        {
            get { return Color.FromArgb(255, 193, 148, 226); }
        }

        /// <summary>
        /// Gets the Indigo40 color.
        /// </summary>
        public static Color Indigo40
        {
            // Indigo40 and Indigo50 both return (164, 105, 207).
            get { return Color.FromArgb(255, 164, 105, 207); }
        }

        /// <summary>
        /// Gets the Indigo50 color.
        /// </summary>
        public static Color Indigo50
        {
            get { return Color.FromArgb(255, 164, 105, 207); }
        }

        /// <summary>
        /// Gets the Indigo60 color.
        /// </summary>
        public static Color Indigo60
        {
            get { return Color.FromArgb(255, 137, 67, 188); }
        }

        /// <summary>
        /// Gets the Indigo70 color.
        /// </summary>
        public static Color Indigo70
        {
            get { return Color.FromArgb(255, 96, 37, 138); }
        }

        /// <summary>
        /// Gets the Lime1 color.
        /// </summary>
        public static Color Lime1
        {
            // Lime has no shade beyond 50. Lime10 and Lime20 are identical, and so are Lime40 and
            // Lime50.
            get { return Color.FromArgb(255, 224, 255, 248); }
        }

        /// <summary>
        /// Gets the Lime10 color.
        /// </summary>
        public static Color Lime10
        {
            get { return Color.FromArgb(255, 190, 253, 239); }
        }

        /// <summary>
        /// Gets the Lime20 color.
        /// </summary>
        public static Color Lime20
        {
            get { return Color.FromArgb(255, 190, 253, 239); }
        }

        /// <summary>
        /// Gets the Lime30 color.
        /// </summary>
        public static Color Lime30
        {
            get { return Color.FromArgb(255, 124, 244, 216); }
        }

        /// <summary>
        /// Gets the Lime40 color.
        /// </summary>
        public static Color Lime40
        {
            get { return Color.FromArgb(255, 24, 231, 183); }
        }

        /// <summary>
        /// Gets the Lime50 color.
        /// </summary>
        public static Color Lime50
        {
            get { return Color.FromArgb(255, 24, 231, 183); }
        }

        /// <summary>
        /// Gets the Magenta1 color.
        /// </summary>
        public static Color Magenta1
        {
            // The Magenta suffixes skip 20 and 50, so no Magenta20 or Magenta50 property exists.
            get { return Color.FromArgb(255, 255, 229, 240); }
        }

        /// <summary>
        /// Gets the Magenta10 color.
        /// </summary>
        public static Color Magenta10
        {
            get { return Color.FromArgb(255, 254, 200, 221); }
        }

        /// <summary>
        /// Gets the Magenta30 color.
        /// </summary>
        public static Color Magenta30
        {
            // Magenta30 and Magenta40 both return (240, 121, 168).
            get { return Color.FromArgb(255, 240, 121, 168); }
        }

        /// <summary>
        /// Gets the Magenta40 color.
        /// </summary>
        public static Color Magenta40
        {
            get { return Color.FromArgb(255, 240, 121, 168); }
        }

        /// <summary>
        /// Gets the Magenta60 color.
        /// </summary>
        public static Color Magenta60
        {
            get { return Color.FromArgb(255, 225, 70, 131); }
        }

        /// <summary>
        /// Gets the Magenta70 color.
        /// </summary>
        public static Color Magenta70
        {
            get { return Color.FromArgb(255, 153, 12, 67); }
        }

        /// <summary>
        /// Gets the Neutral0 color.
        /// </summary>
        public static Color Neutral0
        {
            // Neutral0 is opaque white (255, 255, 255), the only shade with all channels at the
            // maximum.
            get { return Color.FromArgb(255, 255, 255, 255); }
        }

        /// <summary>
        /// Gets the Neutral1 color.
        /// </summary>
        public static Color Neutral1
        {
            // Neutral1 and Neutral10 return the same value (244, 244, 246).
            get { return Color.FromArgb(255, 244, 244, 246); }
        }

        /// <summary>
        /// Gets the Neutral10 color.
        /// </summary>
        public static Color Neutral10
        {
            get { return Color.FromArgb(255, 244, 244, 246); }
        }

        /// <summary>
        /// Gets the Neutral20 color.
        /// </summary>
        public static Color Neutral20
        {
            get { return Color.FromArgb(255, 226, 228, 233); }
        }

        /// <summary>
        /// Gets the Neutral30 color.
        /// </summary>
        public static Color Neutral30
        {
            get { return Color.FromArgb(255, 194, 198, 212); }
        }

        /// <summary>
        /// Gets the Neutral40 color.
        /// </summary>
        public static Color Neutral40
        {
            get { return Color.FromArgb(255, 153, 160, 179); }
        }

        /// <summary>
        /// Gets the Neutral50 color.
        /// </summary>
        public static Color Neutral50
        {
            get { return Color.FromArgb(255, 121, 128, 150); }
        }

        /// <summary>
        /// Gets the Neutral60 color.
        /// </summary>
        public static Color Neutral60
        {
            get { return Color.FromArgb(255, 86, 91, 108); }
        }

        /// <summary>
        /// Gets the Neutral70 color.
        /// </summary>
        public static Color Neutral70
        {
            get { return Color.FromArgb(255, 71, 75, 88); }
        }

        /// <summary>
        /// Gets the Neutral80 color.
        /// </summary>
        public static Color Neutral80
        {
            get { return Color.FromArgb(255, 39, 40, 46); }
        }

        /// <summary>
        /// Gets the Neutral90 color.
        /// </summary>
        public static Color Neutral90
        {
            // Neutral90 (22, 23, 25) is the darkest neutral. The scale runs from Neutral0 white
            // down to this.
            get { return Color.FromArgb(255, 22, 23, 25); }
        }

        /// <summary>
        /// Gets the Purple1 color.
        /// </summary>
        public static Color Purple1
        {
            get { return Color.FromArgb(255, 243, 224, 255); }
        }

        /// <summary>
        /// Gets the Purple10 color.
        /// </summary>
        public static Color Purple10
        {
            get { return Color.FromArgb(255, 230, 204, 251); }
        }

        /// <summary>
        /// Gets the Purple20 color.
        /// </summary>
        public static Color Purple20
        {
            get { return Color.FromArgb(255, 193, 148, 226); }
        }

        /// <summary>
        /// Gets the Purple30 color.
        /// </summary>
        public static Color Purple30
        {
            // Purple30 and Purple40 are identical, and so are Purple50 and Purple60.
            get { return Color.FromArgb(255, 164, 105, 207); }
        }

        /// <summary>
        /// Gets the Purple40 color.
        /// </summary>
        public static Color Purple40
        {
            get { return Color.FromArgb(255, 164, 105, 207); }
        }

        /// <summary>
        /// Gets the Purple50 color.
        /// </summary>
        public static Color Purple50
        {
            get { return Color.FromArgb(255, 137, 67, 188); }
        }

        /// <summary>
        /// Gets the Purple60 color.
        /// </summary>
        public static Color Purple60
        {
            get { return Color.FromArgb(255, 137, 67, 188); }
        }

        /// <summary>
        /// Gets the Red1 color.
        /// </summary>
        public static Color Red1
        {
            // Red60 below repeats Red50 (211, 19, 50). Red70 (153, 9, 33) is the only darker red.
            get { return Color.FromArgb(255, 255, 235, 238); }
        }

        /// <summary>
        /// Gets the Red10 color.
        /// </summary>
        public static Color Red10
        {
            get { return Color.FromArgb(255, 254, 205, 213); }
        }

        /// <summary>
        /// Gets the Red20 color.
        /// </summary>
        public static Color Red20
        {
            get { return Color.FromArgb(255, 251, 171, 184); }
        }

        /// <summary>
        /// Gets the Red30 color.
        /// </summary>
        public static Color Red30
        {
            get { return Color.FromArgb(255, 241, 118, 138); }
        }

        /// <summary>
        /// Gets the Red40 color.
        /// </summary>
        public static Color Red40
        {
            get { return Color.FromArgb(255, 229, 66, 92); }
        }

        /// <summary>
        /// Gets the Red50 color.
        /// </summary>
        public static Color Red50
        {
            get { return Color.FromArgb(255, 211, 19, 50); }
        }

        /// <summary>
        /// Gets the Red60 color.
        /// </summary>
        public static Color Red60
        {
            get { return Color.FromArgb(255, 211, 19, 50); }
        }

        /// <summary>
        /// Gets the Red70 color.
        /// </summary>
        public static Color Red70
        {
            get { return Color.FromArgb(255, 153, 9, 33); }
        }

        /// <summary>
        /// Gets the Sky1 color.
        /// </summary>
        public static Color Sky1
        {
            // Sky values run one step ahead of Cyan. Sky10 equals Cyan20, Sky20 equals Cyan30, and
            // Sky40 equals Cyan60.
            get { return Color.FromArgb(255, 224, 252, 255); }
        }

        /// <summary>
        /// Gets the Sky10 color.
        /// </summary>
        public static Color Sky10
        {
            get { return Color.FromArgb(255, 178, 244, 250); }
        }

        /// <summary>
        /// Gets the Sky20 color.
        /// </summary>
        public static Color Sky20
        {
            get { return Color.FromArgb(255, 125, 229, 239); }
        }

        /// <summary>
        /// Gets the Sky30 color.
        /// </summary>
        public static Color Sky30
        {
            get { return Color.FromArgb(255, 42, 198, 213); }
        }

        /// <summary>
        /// Gets the Sky40 color.
        /// </summary>
        public static Color Sky40
        {
            get { return Color.FromArgb(255, 28, 165, 178); }
        }

        /// <summary>
        /// Gets the Sky50 color.
        /// </summary>
        public static Color Sky50
        {
            // Sky50 repeats Sky40 (28, 165, 178).
            get { return Color.FromArgb(255, 28, 165, 178); }
        }

        /// <summary>
        /// Gets the Sky60 color.
        /// </summary>
        public static Color Sky60
        {
            get { return Color.FromArgb(255, 18, 141, 153); }
        }

        /// <summary>
        /// Gets the Sky70 color.
        /// </summary>
        public static Color Sky70
        {
            get { return Color.FromArgb(255, 9, 100, 108); }
        }

        /// <summary>
        /// Gets the Yellow1 color.
        /// </summary>
        public static Color Yellow1
        {
            // Yellow1 (255, 244, 224) is also the value of YellowBrand1 and YellowBrand10.
            get { return Color.FromArgb(255, 255, 244, 224); }
        }

        /// <summary>
        /// Gets the Yellow10 color.
        /// </summary>
        public static Color Yellow10
        {
            get { return Color.FromArgb(255, 255, 234, 194); }
        }

        /// <summary>
        /// Gets the Yellow20 color.
        /// </summary>
        public static Color Yellow20
        {
            get { return Color.FromArgb(255, 255, 221, 157); }
        }

        /// <summary>
        /// Gets the Yellow30 color.
        /// </summary>
        public static Color Yellow30
        {
            // Yellow30 and Yellow40 both return (255, 196, 68).
            get { return Color.FromArgb(255, 255, 196, 68); }
        }

        /// <summary>
        /// Gets the Yellow40 color.
        /// </summary>
        public static Color Yellow40
        {
            get { return Color.FromArgb(255, 255, 196, 68); }
        }

        /// <summary>
        /// Gets the Yellow50 color.
        /// </summary>
        public static Color Yellow50
        {
            // Yellow50 and Yellow60 both return (255, 166, 0). In Yellow70 and Yellow80 the red
            // channel drops below 255 for the first time in this hue.
            get { return Color.FromArgb(255, 255, 166, 0); }
        }

        /// <summary>
        /// Gets the Yellow60 color.
        /// </summary>
        public static Color Yellow60
        {
            get { return Color.FromArgb(255, 255, 166, 0); }
        }

        /// <summary>
        /// Gets the Yellow70 color.
        /// </summary>
        public static Color Yellow70
        {
            get { return Color.FromArgb(255, 201, 131, 0); }
        }

        /// <summary>
        /// Gets the Yellow80 color.
        /// </summary>
        public static Color Yellow80
        {
            get { return Color.FromArgb(255, 147, 95, 0); }
        }

        /// <summary>
        /// Gets the YellowBrand1 color.
        /// </summary>
        public static Color YellowBrand1
        {
            // YellowBrand shades come in equal pairs: 1 with 10, 20 with 30, and 40 with 50. Each
            // pair takes its value from Yellow1, Yellow10 and Yellow20 in turn.
            get { return Color.FromArgb(255, 255, 244, 224); }
        }

        /// <summary>
        /// Gets the YellowBrand10 color.
        /// </summary>
        public static Color YellowBrand10
        {
            get { return Color.FromArgb(255, 255, 244, 224); }
        }

        /// <summary>
        /// Gets the YellowBrand20 color.
        /// </summary>
        public static Color YellowBrand20
        {
            get { return Color.FromArgb(255, 255, 234, 194); }
        }

        /// <summary>
        /// Gets the YellowBrand30 color.
        /// </summary>
        public static Color YellowBrand30
        {
            get { return Color.FromArgb(255, 255, 234, 194); }
        }

        /// <summary>
        /// Gets the YellowBrand40 color.
        /// </summary>
        public static Color YellowBrand40
        {
            get { return Color.FromArgb(255, 255, 221, 157); }
        }

        /// <summary>
        /// Gets the YellowBrand50 color.
        /// </summary>
        public static Color YellowBrand50
        {
            get { return Color.FromArgb(255, 255, 221, 157); }
        }
    }
}
