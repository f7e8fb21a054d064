/*
 * Supplies a fixed palette of opaque WPF colours as static read-only properties, grouped by hue
 * family and numbered by step. Each property builds its Color from literal ARGB bytes when it is
 * read, so there is no shared state and no call order to respect. Within every family here, a
 * lower step number gives a lighter colour: Neutral90 is near-black and Neutral0 is white. Code
 * inside this namespace that names Colors gets this class rather than System.Windows.Media.Colors.
 */
using System.Windows.Media;

namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// Sealed, and its only constructor is private, so the class can't be instantiated or
    /// subclassed; every member is reached statically, for example Colors.Blue50.
    /// </summary>
    public sealed class Colors
    {
        /// <summary>
        /// Keeps callers from creating an instance, which would carry no data because all members
        /// are static.
        /// </summary>
        private Colors() { }

        //neutrals only
        public static Color Neutral90 => Color.FromArgb(255, 14, 16, 26);

        /// <summary>
        /// Each getter calls Color.FromArgb on every read and returns a Color value. Because these
        /// are properties and not constants, they can't be used as attribute arguments or as
        /// default values for optional parameters.
        /// </summary>
        public static Color Neutral80 => Color.FromArgb(255, 31, 36, 60);

        public static Color Neutral70 => Color.FromArgb(255, 51, 57, 84);

        public static Color Neutral60 => Color.FromArgb(255, 77, 83, 110);

        public static Color Neutral50 => Color.FromArgb(255, 109, 117, 141);

        public static Color Neutral40 => Color.FromArgb(255, 159, 166, 191);

        public static Color Neutral30 => Color.FromArgb(255, 198, 203, 222);

        public static Color Neutral20 => Color.FromArgb(255, 231, 233, 245);

        public static Color Neutral10 => Color.FromArgb(255, 240, 242, 252);

        /// <summary>
        /// Neutral1 has a slight blue tint (249, 250, 255), while Neutral0 below is pure white.
        /// </summary>
        public static Color Neutral1 => Color.FromArgb(255, 249, 250, 255);

        /// <summary>
        /// All four bytes are 255, so this is #FFFFFFFF; the first FromArgb argument is alpha, and
        /// it is 255 in every property of this class.
        /// </summary>
        public static Color Neutral0 => Color.FromArgb(255, 255, 255, 255);


        //greens only
        public static Color Green70 => Color.FromArgb(255, 13, 128, 101);

        public static Color Green60 => Color.FromArgb(255, 17, 166, 131);

        /// <summary>
        /// Worked example: the bytes 255, 21, 195, 154 give the hex colour #FF15C39A, because 21 is
        /// 0x15, 195 is 0xC3 and 154 is 0x9A.
        /// </summary>
        public static Color Green50 => Color.FromArgb(255, 21, 195, 154);

        public static Color Green40 => Color.FromArgb(255, 65, 217, 181);

        public static Color Green30 => Color.FromArgb(255, 135, 232, 209);

        public static Color Green20 => Color.FromArgb(255, 170, 242, 225);

        public static Color Green10 => Color.FromArgb(255, 215, 247, 240);

        public static Color Green1 => Color.FromArgb(255, 235, 255, 250);


        /// <summary>
        /// The Blue scale runs from 70 down to 1, like Green and Red; its steps are 70, 60, 50, 40,
        /// 30, 20, 10 and 1.
        /// </summary>
        public static Color Blue70 => Color.FromArgb(255, 38, 48, 125);

        public static Color Blue60 => Color.FromArgb(255, 54, 89, 181);

        public static Color Blue50 => Color.FromArgb(255, 74, 110, 224);

        public static Color Blue40 => Color.FromArgb(255, 99, 142, 235);

        public static Color Blue30 => Color.FromArgb(255, 121, 168, 242);

        public static Color Blue20 => Color.FromArgb(255, 153, 194, 255);

        public static Color Blue10 => Color.FromArgb(255, 219, 235, 255);

        public static Color Blue1 => Color.FromArgb(255, 237, 245, 255);


        //red
        public static Color Red70 => Color.FromArgb(255, 165, 0, 24);

        public static Color Red60 => Color.FromArgb(255, 206, 19, 49);

        public static Color Red50 => Color.FromArgb(255, 234, 21, 55);

        public static Color Red40 => Color.FromArgb(255, 238, 68, 95);

        public static Color Red30 => Color.FromArgb(255, 242, 115, 136);

        public static Color Red20 => Color.FromArgb(255, 255, 153, 171);

        public static Color Red10 => Color.FromArgb(255, 255, 219, 227);

        public static Color Red1 => Color.FromArgb(255, 253, 240, 243);


        /// <summary>
        /// Yellow goes one step deeper than Green, Blue and Red, starting at 80. Its darker steps
        /// keep blue near 0, so the dark yellows tend toward brown and orange.
        /// </summary>
        public static Color Yellow80 => Color.FromArgb(255, 140, 84, 4);

        public static Color Yellow70 => Color.FromArgb(255, 187, 110, 0);

        public static Color Yellow60 => Color.FromArgb(255, 242, 145, 0);

        public static Color Yellow50 => Color.FromArgb(255, 255, 166, 0);

        public static Color Yellow40 => Color.FromArgb(255, 255, 182, 25);

        public static Color Yellow30 => Color.FromArgb(255, 255, 201, 64);

        public static Color Yellow20 => Color.FromArgb(255, 255, 223, 128);

        public static Color Yellow10 => Color.FromArgb(255, 255, 240, 212);

        public static Color Yellow1 => Color.FromArgb(255, 255, 248, 236);


        /// <summary>
        /// Purple, and Cyan below it, start at step 60, so code that asks for step 70 of every
        /// family won't find one here.
        /// </summary>
        public static Color Purple60 => Color.FromArgb(255, 126, 61, 173);

        public static Color Purple50 => Color.FromArgb(255, 143, 76, 191);

        public static Color Purple40 => Color.FromArgb(255, 169, 99, 218);

        public static Color Purple30 => Color.FromArgb(255, 189, 121, 237);

        public static Color Purple20 => Color.FromArgb(255, 211, 161, 247);

        public static Color Purple10 => Color.FromArgb(255, 242, 224, 255);

        public static Color Purple1 => Color.FromArgb(255, 249, 240, 255);

        public static Color Cyan60 => Color.FromArgb(255, 9, 164, 178);

        public static Color Cyan50 => Color.FromArgb(255, 40, 186, 199);

        public static Color Cyan40 => Color.FromArgb(255, 77, 208, 219);

        public static Color Cyan30 => Color.FromArgb(255, 117, 225, 235);

        public static Color Cyan20 => Color.FromArgb(255, 147, 237, 245);

        public static Color Cyan10 => Color.FromArgb(255, 219, 252, 255);

        public static Color Cyan1 => Color.FromArgb(255, 237, 254, 255);

        public static Color Sky70 => Color.FromArgb(255, 16, 98, 123);

        public static Color Sky60 => Color.FromArgb(255, 21, 124, 155);

        public static Color Sky50 => Color.FromArgb(255, 25, 149, 187);

        public static Color Sky40 => Color.FromArgb(255, 64, 167, 199);

        public static Color Sky30 => Color.FromArgb(255, 103, 185, 210);

        public static Color Sky20 => Color.FromArgb(255, 142, 203, 222);

        public static Color Sky10 => Color.FromArgb(255, 181, 221, 233);

        public static Color Sky1 => Color.FromArgb(255, 221, 239, 245);

        public static Color Indigo70 => Color.FromArgb(255, 73, 67, 147);

        public static Color Indigo60 => Color.FromArgb(255, 91, 85, 184);

        public static Color Indigo50 => Color.FromArgb(255, 110, 102, 222);

        public static Color Indigo40 => Color.FromArgb(255, 135, 128, 228);

        public static Color Indigo30 => Color.FromArgb(255, 159, 154, 233);

        public static Color Indigo20 => Color.FromArgb(255, 184, 180, 239);

        public static Color Indigo10 => Color.FromArgb(255, 209, 206, 244);

        public static Color Indigo1 => Color.FromArgb(255, 233, 232, 250);

        /// <summary>
        /// The Magenta steps are 70, 60, 40, 30, 10 and 1; it has no 50 or 20 entry.
        /// </summary>
        public static Color Magenta70 => Color.FromArgb(255, 154, 51, 92);

        public static Color Magenta60 => Color.FromArgb(255, 194, 65, 115);

        public static Color Magenta40 => Color.FromArgb(255, 238, 108, 159);

        public static Color Magenta30 => Color.FromArgb(255, 241, 138, 178);

        public static Color Magenta10 => Color.FromArgb(255, 248, 198, 218);

        public static Color Magenta1 => Color.FromArgb(255, 252, 228, 238);

        /// <summary>
        /// Each Coral step has equal green and blue bytes, for example 236, 80, 80 at step 50. Its
        /// steps are 60, 50, 40, 30, 10 and 1.
        /// </summary>
        public static Color Coral60 => Color.FromArgb(255, 196, 66, 66);

        public static Color Coral50 => Color.FromArgb(255, 236, 80, 80);

        public static Color Coral40 => Color.FromArgb(255, 239, 110, 110);

        public static Color Coral30 => Color.FromArgb(255, 242, 140, 140);

        public static Color Coral10 => Color.FromArgb(255, 249, 199, 199);

        public static Color Coral1 => Color.FromArgb(255, 252, 229, 229);


        /// <summary>
        /// YellowBrand is a separate scale from Yellow: YellowBrand50 is (246, 223, 108), while
        /// Yellow50 is (255, 166, 0). It runs only from 50 down to 1.
        /// </summary>
        public static Color YellowBrand50 => Color.FromArgb(255, 246, 223, 108);

        public static Color YellowBrand40 => Color.FromArgb(255, 248, 228, 133);

        public static Color YellowBrand30 => Color.FromArgb(255, 249, 234, 158);

        public static Color YellowBrand20 => Color.FromArgb(255, 251, 239, 183);

        public static Color YellowBrand10 => Color.FromArgb(255, 252, 245, 208);

        public static Color YellowBrand1 => Color.FromArgb(255, 254, 250, 233);

        /// <summary>
        /// Like YellowBrand, Lime runs from 50 down to 1, and each step raises red by 14, green by
        /// 8 and blue by 30.
        /// </summary>
        public static Color Lime50 => Color.FromArgb(255, 173, 208, 79);

        public static Color Lime40 => Color.FromArgb(255, 187, 216, 109);

        public static Color Lime30 => Color.FromArgb(255, 201, 224, 139);

        public static Color Lime20 => Color.FromArgb(255, 215, 232, 169);

        public static Color Lime10 => Color.FromArgb(255, 229, 240, 199);

        /// <summary>
        /// Lime1 is the lightest member of the last family; the class ends here.
        /// </summary>
        public static Color Lime1 => Color.FromArgb(255, 243, 248, 229);
    }
}
