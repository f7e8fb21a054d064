using System.Windows.Media;
#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Elvera.DesignSystem.Core.Styles
{
    /// <summary>
    /// Defines standard roles, states, and names of Design System colors.
    /// </summary>
    public sealed class DskColors
    {
        /// <summary>
        /// The constructor is private so the class cannot be instantiated; every member is static
        /// and is read through the class name.
        /// </summary>
        private DskColors()
        {
        }

        /// <summary>
        /// The 'Neutral90' color: #0E101A
        /// </summary>
        public static Color CoreNeutral90
        {
            // Each property builds a new Color on every read. Color is a value struct, so callers
            // get their own copy and changing it never alters the palette. Alpha is always 255, so
            // every colour here is fully opaque. The hex in the trailing comment is the RGB bytes
            // written in base 16: 14, 16, 26 becomes 0E, 10, 1A, giving #0E101A. If a value
            // changes, update the arguments, the hex comment and the summary together. Also update
            // the matching DskKnownColor entry, because its number is built from the same bytes.
            get { return Color.FromArgb(255, 14, 16, 26); /* #0E101A */ }
        }

        /// <summary>
        /// The 'Neutral80' color: #1F243C
        /// </summary>
        public static Color CoreNeutral80
        {
            // Within the neutral family, a higher suffix means a darker shade: Neutral90 is the
            // darkest and Neutral0 is pure white. Each step raises all three channels; for
            // example, red goes 31 here, then 51, then 77.
            get { return Color.FromArgb(255, 31, 36, 60); /* #1F243C */ }
        }

        /// <summary>
        /// The 'Neutral70' color: #333954
        /// </summary>
        public static Color CoreNeutral70
        {
            get { return Color.FromArgb(255, 51, 57, 84); /* #333954 */ }
        }

        /// <summary>
        /// The 'Neutral60' color: #4D536E
        /// </summary>
        public static Color CoreNeutral60
        {
            get { return Color.FromArgb(255, 77, 83, 110); /* #4D536E */ }
        }

        /// <summary>
        /// The 'Neutral50' color: #6D758D
        /// </summary>
        public static Color CoreNeutral50
        {
            get { return Color.FromArgb(255, 109, 117, 141); /* #6D758D */ }
        }

        /// <summary>
        /// The 'Neutral40' color: #9FA6BF
        /// </summary>
        public static Color CoreNeutral40
        {
            get { return Color.FromArgb(255, 159, 166, 191); /* #9FA6BF */ }
        }

        /// <summary>
        /// The 'Neutral30' color: #C6CBDE
        /// </summary>
        public static Color CoreNeutral30
        {
            get { return Color.FromArgb(255, 198, 203, 222); /* #C6CBDE */ }
        }

        /// <summary>
        /// The 'Neutral20' color: #E7E9F5
        /// </summary>
        public static Color CoreNeutral20
        {
            get { return Color.FromArgb(255, 231, 233, 245); /* #E7E9F5 */ }
        }

        /// <summary>
        /// The 'Neutral10' color: #F0F2FC
        /// </summary>
        public static Color CoreNeutral10
        {
            get { return Color.FromArgb(255, 240, 242, 252); /* #F0F2FC */ }
        }

        /// <summary>
        /// The 'Neutral1' color: #F9FAFF
        /// </summary>
        public static Color CoreNeutral1
        {
            get { return Color.FromArgb(255, 249, 250, 255); /* #F9FAFF */ }
        }

        /// <summary>
        /// The 'Neutral0' color: #FFFFFF
        /// </summary>
        public static Color CoreNeutral0
        {
            // Neutral0 is the only colour whose three channels are all 255, so it is the single
            // pure white in the palette.
            get { return Color.FromArgb(255, 255, 255, 255); /* #FFFFFF */ }
        }

        /// <summary>
        /// The 'Green70' color: #0D8065
        /// </summary>
        public static Color CoreGreen70
        {
            // The green family starts here. It follows the same ordering: Green70 is the darkest
            // and Green1 the lightest, with the green channel rising from 128 to 255.
            get { return Color.FromArgb(255, 13, 128, 101); /* #0D8065 */ }
        }

        /// <summary>
        /// The 'Green60' color: #11A683
        /// </summary>
        public static Color CoreGreen60
        {
            get { return Color.FromArgb(255, 17, 166, 131); /* #11A683 */ }
        }

        /// <summary>
        /// The 'Green50' color: #15C39A
        /// </summary>
        public static Color CoreGreen50
        {
            get { return Color.FromArgb(255, 21, 195, 154); /* #15C39A */ }
        }

        /// <summary>
        /// The 'Green40' color: #41D9B5
        /// </summary>
        public static Color CoreGreen40
        {
            get { return Color.FromArgb(255, 65, 217, 181); /* #41D9B5 */ }
        }

        /// <summary>
        /// The 'Green30' color: #87E8D1
        /// </summary>
        public static Color CoreGreen30
        {
            get { return Color.FromArgb(255, 135, 232, 209); /* #87E8D1 */ }
        }

        /// <summary>
        /// The 'Green20' color: #AAF2E1
        /// </summary>
        public static Color CoreGreen20
        {
            get { return Color.FromArgb(255, 170, 242, 225); /* #AAF2E1 */ }
        }

        /// <summary>
        /// The 'Green10' color: #D7F7F0
        /// </summary>
        public static Color CoreGreen10
        {
            get { return Color.FromArgb(255, 215, 247, 240); /* #D7F7F0 */ }
        }

        /// <summary>
        /// The 'Green1' color: #EBFFFA
        /// </summary>
        public static Color CoreGreen1
        {
            // In Green1 the green channel is already at its maximum of 255, while red and blue
            // stay just below it.
            get { return Color.FromArgb(255, 235, 255, 250); /* #EBFFFA */ }
        }

        /// <summary>
        /// The 'Blue70' color: #26307D
        /// </summary>
        public static Color CoreBlue70
        {
            // The blue family runs from Blue70 (38, 48, 125) to Blue1 (237, 245, 255). From Blue20
            // onward the blue channel stays at 255 while red and green rise.
            get { return Color.FromArgb(255, 38, 48, 125); /* #26307D */ }
        }

        /// <summary>
        /// The 'Blue60' color: #3659B5
        /// </summary>
        public static Color CoreBlue60
        {
            get { return Color.FromArgb(255, 54, 89, 181); /* #3659B5 */ }
        }

        /// <summary>
        /// The 'Blue50' color: #4A6EE0
        /// </summary>
        public static Color CoreBlue50
        {
            get { return Color.FromArgb(255, 74, 110, 224); /* #4A6EE0 */ }
        }

        /// <summary>
        /// The 'Blue40' color: #638EEB
        /// </summary>
        public static Color CoreBlue40
        {
            get { return Color.FromArgb(255, 99, 142, 235); /* #638EEB */ }
        }

        /// <summary>
        /// The 'Blue30' color: #79A8F2
        /// </summary>
        public static Color CoreBlue30
        {
            get { return Color.FromArgb(255, 121, 168, 242); /* #79A8F2 */ }
        }

        /// <summary>
        /// The 'Blue20' color: #99C2FF
        /// </summary>
        public static Color CoreBlue20
        {
            get { return Color.FromArgb(255, 153, 194, 255); /* #99C2FF */ }
        }

        /// <summary>
        /// The 'Blue10' color: #DBEBFF
        /// </summary>
        public static Color CoreBlue10
        {
            get { return Color.FromArgb(255, 219, 235, 255); /* #DBEBFF */ }
        }

        /// <summary>
        /// The 'Blue1' color: #EDF5FF
        /// </summary>
        public static Color CoreBlue1
        {
            get { return Color.FromArgb(255, 237, 245, 255); /* #EDF5FF */ }
        }

        /// <summary>
        /// The 'Red70' color: #A50018
        /// </summary>
        public static Color CoreRed70
        {
            // The red family starts at Red70, where the green channel is 0. The hex for that
            // channel is therefore 00 (#A50018), not dropped.
            get { return Color.FromArgb(255, 165, 0, 24); /* #A50018 */ }
        }

        /// <summary>
        /// The 'Red60' color: #CE1331
        /// </summary>
        public static Color CoreRed60
        {
            get { return Color.FromArgb(255, 206, 19, 49); /* #CE1331 */ }
        }

        /// <summary>
        /// The 'Red50' color: #EA1537
        /// </summary>
        public static Color CoreRed50
        {
            get { return Color.FromArgb(255, 234, 21, 55); /* #EA1537 */ }
        }

        /// <summary>
        /// The 'Red40' color: #EE445F
        /// </summary>
        public static Color CoreRed40
        {
            get { return Color.FromArgb(255, 238, 68, 95); /* #EE445F */ }
        }

        /// <summary>
        /// The 'Red30' color: #F27388
        /// </summary>
        public static Color CoreRed30
        {
            get { return Color.FromArgb(255, 242, 115, 136); /* #F27388 */ }
        }

        /// <summary>
        /// The 'Red20' color: #FF99AB
        /// </summary>
        public static Color CoreRed20
        {
            get { return Color.FromArgb(255, 255, 153, 171); /* #FF99AB */ }
        }

        /// <summary>
        /// The 'Red10' color: #FFDBE3
        /// </summary>
        public static Color CoreRed10
        {
            get { return Color.FromArgb(255, 255, 219, 227); /* #FFDBE3 */ }
        }

        /// <summary>
        /// The 'Red1' color: #FDF0F3
        /// </summary>
        public static Color CoreRed1
        {
            // Red1 is not brighter than Red10 in every channel: its red channel is 253, below
            // Red10's 255. The shade order follows the palette names, not a strict per-channel
            // increase.
            get { return Color.FromArgb(255, 253, 240, 243); /* #FDF0F3 */ }
        }

        /// <summary>
        /// The 'Yellow80' color: #8C5404
        /// </summary>
        public static Color CoreYellow80
        {
            // Yellow is the only hue family here that goes up to 80, and Yellow80 is its darkest
            // shade.
            get { return Color.FromArgb(255, 140, 84, 4); /* #8C5404 */ }
        }

        /// <summary>
        /// The 'Yellow70' color: #BB6E00
        /// </summary>
        public static Color CoreYellow70
        {
            // The blue channel is 0 in both Yellow70 and Yellow60, so the hex ends in 00 for those
            // two shades.
            get { return Color.FromArgb(255, 187, 110, 0); /* #BB6E00 */ }
        }

        /// <summary>
        /// The 'Yellow60' color: #F29100
        /// </summary>
        public static Color CoreYellow60
        {
            get { return Color.FromArgb(255, 242, 145, 0); /* #F29100 */ }
        }

        /// <summary>
        /// The 'Yellow50' color: #FFA600
        /// </summary>
        public static Color CoreYellow50
        {
            get { return Color.FromArgb(255, 255, 166, 0); /* #FFA600 */ }
        }

        /// <summary>
        /// The 'Yellow40' color: #FFB619
        /// </summary>
        public static Color CoreYellow40
        {
            get { return Color.FromArgb(255, 255, 182, 25); /* #FFB619 */ }
        }

        /// <summary>
        /// The 'Yellow30' color: #FFC940
        /// </summary>
        public static Color CoreYellow30
        {
            get { return Color.FromArgb(255, 255, 201, 64); /* #FFC940 */ }
        }

        /// <summary>
        /// The 'Yellow20' color: #FFDF80
        /// </summary>
        public static Color CoreYellow20
        {
            get { return Color.FromArgb(255, 255, 223, 128); /* #FFDF80 */ }
        }

        /// <summary>
        /// The 'Yellow10' color: #FFF0D4
        /// </summary>
        public static Color CoreYellow10
        {
            get { return Color.FromArgb(255, 255, 240, 212); /* #FFF0D4 */ }
        }

        /// <summary>
        /// The 'Yellow1' color: #FFF8EC
        /// </summary>
        public static Color CoreYellow1
        {
            get { return Color.FromArgb(255, 255, 248, 236); /* #FFF8EC */ }
        }

        /// <summary>
        /// The 'Purple60' color: #7E3DAD
        /// </summary>
        public static Color CorePurple60
        {
            // The purple family starts at 60 rather than 70. It has seven shades, from Purple60 to
            // Purple1.
            get { return Color.FromArgb(255, 126, 61, 173); /* #7E3DAD */ }
        }

        /// <summary>
        /// The 'Purple50' color: #8F4CBF
        /// </summary>
        public static Color CorePurple50
        {
            get { return Color.FromArgb(255, 143, 76, 191); /* #8F4CBF */ }
        }

        /// <summary>
        /// The 'Purple40' color: #A963DA
        /// </summary>
        public static Color CorePurple40
        {
            get { return Color.FromArgb(255, 169, 99, 218); /* #A963DA */ }
        }

        /// <summary>
        /// The 'Purple30' color: #BD79ED
        /// </summary>
        public static Color CorePurple30
        {
            get { return Color.FromArgb(255, 189, 121, 237); /* #BD79ED */ }
        }

        /// <summary>
        /// The 'Purple20' color: #D3A1F7
        /// </summary>
        public static Color CorePurple20
        {
            get { return Color.FromArgb(255, 211, 161, 247); /* #D3A1F7 */ }
        }

        /// <summary>
        /// The 'Purple10' color: #F2E0FF
        /// </summary>
        public static Color CorePurple10
        {
            get { return Color.FromArgb(255, 242, 224, 255); /* #F2E0FF */ }
        }

        /// <summary>
        /// The 'Purple1' color: #F9F0FF
        /// </summary>
        public static Color CorePurple1
        {
            get { return Color.FromArgb(255, 249, 240, 255); /* #F9F0FF */ }
        }

        /// <summary>
        /// The 'Cyan60' color: #09A4B2
        /// </summary>
        public static Color CoreCyan60
        {
            // The cyan family also starts at 60. Its blue channel reaches 255 only at Cyan10 and
            // Cyan1.
            get { return Color.FromArgb(255, 9, 164, 178); /* #09A4B2 */ }
        }

        /// <summary>
        /// The 'Cyan50' color: #28BAC7
        /// </summary>
        public static Color CoreCyan50
        {
            get { return Color.FromArgb(255, 40, 186, 199); /* #28BAC7 */ }
        }

        /// <summary>
        /// The 'Cyan40' color: #4DD0DB
        /// </summary>
        public static Color CoreCyan40
        {
            get { return Color.FromArgb(255, 77, 208, 219); /* #4DD0DB */ }
        }

        /// <summary>
        /// The 'Cyan30' color: #75E1EB
        /// </summary>
        public static Color CoreCyan30
        {
            get { return Color.FromArgb(255, 117, 225, 235); /* #75E1EB */ }
        }

        /// <summary>
        /// The 'Cyan20' color: #93EDF5
        /// </summary>
        public static Color CoreCyan20
        {
            get { return Color.FromArgb(255, 147, 237, 245); /* #93EDF5 */ }
        }

        /// <summary>
        /// The 'Cyan10' color: #DBFCFF
        /// </summary>
        public static Color CoreCyan10
        {
            get { return Color.FromArgb(255, 219, 252, 255); /* #DBFCFF */ }
        }

        /// <summary>
        /// The 'Cyan1' color: #EDFEFF
        /// </summary>
        public static Color CoreCyan1
        {
            get { return Color.FromArgb(255, 237, 254, 255); /* #EDFEFF */ }
        }

        /// <summary>
        /// The 'Sky70' color: #10627B
        /// </summary>
        public static Color CoreSky70
        {
            // The sky family has eight shades, from Sky70 to Sky1, with the channels rising evenly
            // through the middle steps. For example, red goes 64, 103, 142, 181, rising by 39 each
            // time.
            get { return Color.FromArgb(255, 16, 98, 123); /* #10627B */ }
        }

        /// <summary>
        /// The 'Sky60' color: #157C9B
        /// </summary>
        public static Color CoreSky60
        {
            get { return Color.FromArgb(255, 21, 124, 155); /* #157C9B */ }
        }

        /// <summary>
        /// The 'Sky50' color: #1995BB
        /// </summary>
        public static Color CoreSky50
        {
            get { return Color.FromArgb(255, 25, 149, 187); /* #1995BB */ }
        }

        /// <summary>
        /// The 'Sky40' color: #40A7C7
        /// </summary>
        public static Color CoreSky40
        {
            get { return Color.FromArgb(255, 64, 167, 199); /* #40A7C7 */ }
        }

        /// <summary>
        /// The 'Sky30' color: #67B9D2
        /// </summary>
        public static Color CoreSky30
        {
            get { return Color.FromArgb(255, 103, 185, 210); /* #67B9D2 */ }
        }

        /// <summary>
        /// The 'Sky20' color: #8ECBDE
        /// </summary>
        public static Color CoreSky20
        {
            get { return Color.FromArgb(255, 142, 203, 222); /* #8ECBDE */ }
        }

        /// <summary>
        /// The 'Sky10' color: #B5DDE9
        /// </summary>
        public static Color CoreSky10
        {
            get { return Color.FromArgb(255, 181, 221, 233); /* #B5DDE9 */ }
        }

        /// <summary>
        /// The 'Sky1' color: #DDEFF5
        /// </summary>
        public static Color CoreSky1
        {
            get { return Color.FromArgb(255, 221, 239, 245); /* #DDEFF5 */ }
        }

        /// <summary>
        /// The 'Indigo70' color: #494393
        /// </summary>
        public static Color CoreIndigo70
        {
            // The indigo family runs from Indigo70 to Indigo1. Its middle shades rise by fixed
            // steps; for example, red goes 110, 135, 159, 184, 209.
            get { return Color.FromArgb(255, 73, 67, 147); /* #494393 */ }
        }

        /// <summary>
        /// The 'Indigo60' color: #5B55B8
        /// </summary>
        public static Color CoreIndigo60
        {
            get { return Color.FromArgb(255, 91, 85, 184); /* #5B55B8 */ }
        }

        /// <summary>
        /// The 'Indigo50' color: #6E66DE
        /// </summary>
        public static Color CoreIndigo50
        {
            get { return Color.FromArgb(255, 110, 102, 222); /* #6E66DE */ }
        }

        /// <summary>
        /// The 'Indigo40' color: #8780E4
        /// </summary>
        public static Color CoreIndigo40
        {
            get { return Color.FromArgb(255, 135, 128, 228); /* #8780E4 */ }
        }

        /// <summary>
        /// The 'Indigo30' color: #9F9AE9
        /// </summary>
        public static Color CoreIndigo30
        {
            get { return Color.FromArgb(255, 159, 154, 233); /* #9F9AE9 */ }
        }

        /// <summary>
        /// The 'Indigo20' color: #B8B4EF
        /// </summary>
        public static Color CoreIndigo20
        {
            get { return Color.FromArgb(255, 184, 180, 239); /* #B8B4EF */ }
        }

        /// <summary>
        /// The 'Indigo10' color: #D1CEF4
        /// </summary>
        public static Color CoreIndigo10
        {
            get { return Color.FromArgb(255, 209, 206, 244); /* #D1CEF4 */ }
        }

        /// <summary>
        /// The 'Indigo1' color: #E9E8FA
        /// </summary>
        public static Color CoreIndigo1
        {
            get { return Color.FromArgb(255, 233, 232, 250); /* #E9E8FA */ }
        }

        /// <summary>
        /// The 'Magenta70' color: #9A335C
        /// </summary>
        public static Color CoreMagenta70
        {
            // The magenta family has no 50 or 20 shade. Only the numbered shades defined here
            // exist, so code that steps through shade numbers must not assume every number is
            // present.
            get { return Color.FromArgb(255, 154, 51, 92); /* #9A335C */ }
        }

        /// <summary>
        /// The 'Magenta60' color: #C24173
        /// </summary>
        public static Color CoreMagenta60
        {
            get { return Color.FromArgb(255, 194, 65, 115); /* #C24173 */ }
        }

        /// <summary>
        /// The 'Magenta40' color: #EE6C9F
        /// </summary>
        public static Color CoreMagenta40
        {
            get { return Color.FromArgb(255, 238, 108, 159); /* #EE6C9F */ }
        }

        /// <summary>
        /// The 'Magenta30' color: #F18AB2
        /// </summary>
        public static Color CoreMagenta30
        {
            get { return Color.FromArgb(255, 241, 138, 178); /* #F18AB2 */ }
        }

        /// <summary>
        /// The 'Magenta10' color: #F8C6DA
        /// </summary>
        public static Color CoreMagenta10
        {
            get { return Color.FromArgb(255, 248, 198, 218); /* #F8C6DA */ }
        }

        /// <summary>
        /// The 'Magenta1' color: #FCE4EE
        /// </summary>
        public static Color CoreMagenta1
        {
            get { return Color.FromArgb(255, 252, 228, 238); /* #FCE4EE */ }
        }

        /// <summary>
        /// The 'Coral60' color: #C44242
        /// </summary>
        public static Color CoreCoral60
        {
            // The coral family has no 70 or 20 shade. Coral60 to Coral30 keep green and blue
            // equal, so those shades are pure red tints.
            get { return Color.FromArgb(255, 196, 66, 66); /* #C44242 */ }
        }

        /// <summary>
        /// The 'Coral50' color: #EC5050
        /// </summary>
        public static Color CoreCoral50
        {
            get { return Color.FromArgb(255, 236, 80, 80); /* #EC5050 */ }
        }

        /// <summary>
        /// The 'Coral40' color: #EF6E6E
        /// </summary>
        public static Color CoreCoral40
        {
            get { return Color.FromArgb(255, 239, 110, 110); /* #EF6E6E */ }
        }

        /// <summary>
        /// The 'Coral30' color: #F28C8C
        /// </summary>
        public static Color CoreCoral30
        {
            get { return Color.FromArgb(255, 242, 140, 140); /* #F28C8C */ }
        }

        /// <summary>
        /// The 'Coral10' color: #F9C7C7
        /// </summary>
        public static Color CoreCoral10
        {
            get { return Color.FromArgb(255, 249, 199, 199); /* #F9C7C7 */ }
        }

        /// <summary>
        /// The 'Coral1' color: #FCE5E5
        /// </summary>
        public static Color CoreCoral1
        {
            get { return Color.FromArgb(255, 252, 229, 229); /* #FCE5E5 */ }
        }

        /// <summary>
        /// The 'YellowBrand50' color: #F6DF6C
        /// </summary>
        public static Color CoreYellowBrand50
        {
            // The YellowBrand family is separate from the Yellow family and starts at 50. Its
            // channels rise in near-even steps; for example, green goes 223, 228, 234, 239, 245,
            // 250.
            get { return Color.FromArgb(255, 246, 223, 108); /* #F6DF6C */ }
        }

        /// <summary>
        /// The 'YellowBrand40' color: #F8E485
        /// </summary>
        public static Color CoreYellowBrand40
        {
            get { return Color.FromArgb(255, 248, 228, 133); /* #F8E485 */ }
        }

        /// <summary>
        /// The 'YellowBrand30' color: #F9EA9E
        /// </summary>
        public static Color CoreYellowBrand30
        {
            get { return Color.FromArgb(255, 249, 234, 158); /* #F9EA9E */ }
        }

        /// <summary>
        /// The 'YellowBrand20' color: #FBEFB7
        /// </summary>
        public static Color CoreYellowBrand20
        {
            get { return Color.FromArgb(255, 251, 239, 183); /* #FBEFB7 */ }
        }

        /// <summary>
        /// The 'YellowBrand10' color: #FCF5D0
        /// </summary>
        public static Color CoreYellowBrand10
        {
            get { return Color.FromArgb(255, 252, 245, 208); /* #FCF5D0 */ }
        }

        /// <summary>
        /// The 'YellowBrand1' color: #FEFAE9
        /// </summary>
        public static Color CoreYellowBrand1
        {
            get { return Color.FromArgb(255, 254, 250, 233); /* #FEFAE9 */ }
        }

        /// <summary>
        /// The 'Lime50' color: #ADD04F
        /// </summary>
        public static Color CoreLime50
        {
            // The lime family starts at 50. Each step raises red, green and blue evenly: red by
            // 14, green by 8 and blue by 30, as in 79 → 109 → 139 for blue.
            get { return Color.FromArgb(255, 173, 208, 79); /* #ADD04F */ }
        }

        /// <summary>
        /// The 'Lime40' color: #BBD86D
        /// </summary>
        public static Color CoreLime40
        {
            get { return Color.FromArgb(255, 187, 216, 109); /* #BBD86D */ }
        }

        /// <summary>
        /// The 'Lime30' color: #C9E08B
        /// </summary>
        public static Color CoreLime30
        {
            get { return Color.FromArgb(255, 201, 224, 139); /* #C9E08B */ }
        }

        /// <summary>
        /// The 'Lime20' color: #D7E8A9
        /// </summary>
        public static Color CoreLime20
        {
            get { return Color.FromArgb(255, 215, 232, 169); /* #D7E8A9 */ }
        }

        /// <summary>
        /// The 'Lime10' color: #E5F0C7
        /// </summary>
        public static Color CoreLime10
        {
            get { return Color.FromArgb(255, 229, 240, 199); /* #E5F0C7 */ }
        }

        /// <summary>
        /// The 'Lime1' color: #F3F8E5
        /// </summary>
        public static Color CoreLime1
        {
            get { return Color.FromArgb(255, 243, 248, 229); /* #F3F8E5 */ }
        }
    }
}
