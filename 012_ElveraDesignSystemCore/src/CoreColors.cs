/*
 * Holds a fixed palette of opaque colours, grouped into named hue ramps plus White. Every property
 * is static and expression-bodied, so each read builds a new Color value from its four channels
 * and callers cannot change the palette. Within each ramp, no channel rises as the step number
 * goes up, so a higher number is never lighter. Every entry passes 0xFF as alpha, so none is
 * translucent.
 */
using System.Windows;
using System.Windows.Media;

namespace Elvera.DesignSystem.Core
{
    public sealed class CoreColors
    {
        /// <summary>
        /// A private constructor blocks instances. Every member is static, so an instance would
        /// hold nothing.
        /// </summary>
        private CoreColors()
        {
        }

        /// <summary>
        /// The colour ramps use steps 0, 10, 20, 30, 40, 60, 80, 90 and 100 and skip 50 and 70, so
        /// a reference to Blue50 will not compile. The ramp runs from near white (E5, EB, FF) at 0
        /// to near black (00, 0A, 26) at 100. The blue channel stays highest at every step.
        /// </summary>
        public static Color Blue0 => Color.FromArgb(0xFF, 0xE5, 0xEB, 0xFF);
        public static Color Blue10 => Color.FromArgb(0xFF, 0xD7, 0xE0, 0xFE);
        public static Color Blue20 => Color.FromArgb(0xFF, 0xB8, 0xC8, 0xFB);
        public static Color Blue30 => Color.FromArgb(0xFF, 0x8C, 0xA6, 0xF6);
        public static Color Blue40 => Color.FromArgb(0xFF, 0x56, 0x79, 0xE8);
        public static Color Blue60 => Color.FromArgb(0xFF, 0x25, 0x51, 0xDA);
        public static Color Blue80 => Color.FromArgb(0xFF, 0x02, 0x28, 0x9E);
        public static Color Blue90 => Color.FromArgb(0xFF, 0x00, 0x18, 0x62);
        public static Color Blue100 => Color.FromArgb(0xFF, 0x00, 0x0A, 0x26);

        /// <summary>
        /// Like NeutralGray, this ramp adds steps 5, 35, 50 and 70 to the usual nine. The blue
        /// channel stays slightly above the other two at each step, for example 79, 80, 96 at step
        /// 50.
        /// </summary>
        public static Color BlueGray0 => Color.FromArgb(0xFF, 0xf4, 0xf4, 0xf6);
        public static Color BlueGray5 => Color.FromArgb(0xFF, 0xe2, 0xe4, 0xe9);
        public static Color BlueGray10 => Color.FromArgb(0xFF, 0xcd, 0xd1, 0xdc);
        public static Color BlueGray20 => Color.FromArgb(0xFF, 0xc2, 0xc6, 0xd4);
        public static Color BlueGray30 => Color.FromArgb(0xFF, 0xad, 0xb2, 0xc3);
        public static Color BlueGray35 => Color.FromArgb(0xFF, 0x99, 0xa0, 0xb3);
        public static Color BlueGray40 => Color.FromArgb(0xFF, 0x87, 0x8d, 0xa2);
        public static Color BlueGray50 => Color.FromArgb(0xFF, 0x79, 0x80, 0x96);
        public static Color BlueGray60 => Color.FromArgb(0xFF, 0x64, 0x6b, 0x81);
        public static Color BlueGray70 => Color.FromArgb(0xFF, 0x56, 0x5b, 0x6c);
        public static Color BlueGray80 => Color.FromArgb(0xFF, 0x47, 0x4b, 0x58);
        public static Color BlueGray90 => Color.FromArgb(0xFF, 0x27, 0x28, 0x2e);
        public static Color BlueGray100 => Color.FromArgb(0xFF, 0x16, 0x17, 0x19);

        /// <summary>
        /// Red stays at FF from step 0 to 40 while green and blue fall. From step 40 onward blue is
        /// 00, so every darker shade is a mix of red and green only.
        /// </summary>
        public static Color Gold0 => Color.FromArgb(0xFF, 0xff, 0xf4, 0xe0);
        public static Color Gold10 => Color.FromArgb(0xFF, 0xff, 0xea, 0xc2);
        public static Color Gold20 => Color.FromArgb(0xFF, 0xff, 0xdd, 0x9d);
        public static Color Gold30 => Color.FromArgb(0xFF, 0xff, 0xc4, 0x44);
        public static Color Gold40 => Color.FromArgb(0xFF, 0xff, 0xa6, 0x00);
        public static Color Gold60 => Color.FromArgb(0xFF, 0xc9, 0x83, 0x00);
        public static Color Gold80 => Color.FromArgb(0xFF, 0x93, 0x5f, 0x00);
        public static Color Gold90 => Color.FromArgb(0xFF, 0x5c, 0x3c, 0x00);
        public static Color Gold100 => Color.FromArgb(0xFF, 0x26, 0x19, 0x00);

        /// <summary>
        /// The green channel stays highest at every step, and blue stays above red. For example,
        /// step 40 is 10, C0, 97.
        /// </summary>
        public static Color Green0 => Color.FromArgb(0xFF, 0xe0, 0xff, 0xf8);
        public static Color Green10 => Color.FromArgb(0xFF, 0xbe, 0xfd, 0xef);
        public static Color Green20 => Color.FromArgb(0xFF, 0x7c, 0xf4, 0xd8);
        public static Color Green30 => Color.FromArgb(0xFF, 0x18, 0xe7, 0xb7);
        public static Color Green40 => Color.FromArgb(0xFF, 0x10, 0xc0, 0x97);
        public static Color Green60 => Color.FromArgb(0xFF, 0x0a, 0x9a, 0x78);
        public static Color Green80 => Color.FromArgb(0xFF, 0x05, 0x73, 0x5a);
        public static Color Green90 => Color.FromArgb(0xFF, 0x02, 0x4d, 0x3b);
        public static Color Green100 => Color.FromArgb(0xFF, 0x00, 0x26, 0x1d);

        /// <summary>
        /// Red stays highest and blue stays above green at every step, for example E1, 46, 83 at
        /// step 40.
        /// </summary>
        public static Color Magenta0 => Color.FromArgb(0xFF, 0xff, 0xe5, 0xf0);
        public static Color Magenta10 => Color.FromArgb(0xFF, 0xfe, 0xc8, 0xdd);
        public static Color Magenta20 => Color.FromArgb(0xFF, 0xfa, 0xac, 0xcb);
        public static Color Magenta30 => Color.FromArgb(0xFF, 0xf0, 0x79, 0xa8);
        public static Color Magenta40 => Color.FromArgb(0xFF, 0xe1, 0x46, 0x83);
        public static Color Magenta60 => Color.FromArgb(0xFF, 0xd2, 0x18, 0x61);
        public static Color Magenta80 => Color.FromArgb(0xFF, 0x99, 0x0c, 0x43);
        public static Color Magenta90 => Color.FromArgb(0xFF, 0x60, 0x04, 0x28);
        public static Color Magenta100 => Color.FromArgb(0xFF, 0x26, 0x00, 0x0f);

        /// <summary>
        /// Red, green and blue are equal at every step, so this ramp has no hue. It uses the same
        /// 13 steps as BlueGray, so one can be swapped for the other step for step.
        /// </summary>
        public static Color NeutralGray0 => Color.FromArgb(0xFF, 0xf5, 0xf5, 0xf5);
        public static Color NeutralGray5 => Color.FromArgb(0xFF, 0xe6, 0xe6, 0xe6);
        public static Color NeutralGray10 => Color.FromArgb(0xFF, 0xd7, 0xd7, 0xd7);
        public static Color NeutralGray20 => Color.FromArgb(0xFF, 0xce, 0xce, 0xce);
        public static Color NeutralGray30 => Color.FromArgb(0xFF, 0xbc, 0xbc, 0xbc);
        public static Color NeutralGray35 => Color.FromArgb(0xFF, 0xa9, 0xa9, 0xa9);
        public static Color NeutralGray40 => Color.FromArgb(0xFF, 0x97, 0x97, 0x97);
        public static Color NeutralGray50 => Color.FromArgb(0xFF, 0x85, 0x85, 0x85);
        public static Color NeutralGray60 => Color.FromArgb(0xFF, 0x72, 0x72, 0x72);
        public static Color NeutralGray70 => Color.FromArgb(0xFF, 0x61, 0x61, 0x61);
        public static Color NeutralGray80 => Color.FromArgb(0xFF, 0x4f, 0x4f, 0x4f);
        public static Color NeutralGray90 => Color.FromArgb(0xFF, 0x2b, 0x2b, 0x2b);
        public static Color NeutralGray100 => Color.FromArgb(0xFF, 0x19, 0x19, 0x19);

        /// <summary>
        /// Blue stays highest and red stays above green throughout, for example A4, 69, CF at step
        /// 40.
        /// </summary>
        public static Color Purple0 => Color.FromArgb(0xFF, 0xf3, 0xe0, 0xff);
        public static Color Purple10 => Color.FromArgb(0xFF, 0xe6, 0xcc, 0xfb);
        public static Color Purple20 => Color.FromArgb(0xFF, 0xda, 0xba, 0xf2);
        public static Color Purple30 => Color.FromArgb(0xFF, 0xc1, 0x94, 0xe2);
        public static Color Purple40 => Color.FromArgb(0xFF, 0xa4, 0x69, 0xcf);
        public static Color Purple60 => Color.FromArgb(0xFF, 0x89, 0x43, 0xbc);
        public static Color Purple80 => Color.FromArgb(0xFF, 0x60, 0x25, 0x8a);
        public static Color Purple90 => Color.FromArgb(0xFF, 0x3a, 0x10, 0x58);
        public static Color Purple100 => Color.FromArgb(0xFF, 0x18, 0x04, 0x26);

        /// <summary>
        /// Red stays highest and blue sits just above green, for example D3, 13, 32 at step 60.
        /// </summary>
        public static Color Red0 => Color.FromArgb(0xFF, 0xff, 0xeb, 0xee);
        public static Color Red10 => Color.FromArgb(0xFF, 0xfe, 0xcd, 0xd5);
        public static Color Red20 => Color.FromArgb(0xFF, 0xfb, 0xab, 0xb8);
        public static Color Red30 => Color.FromArgb(0xFF, 0xf1, 0x76, 0x8a);
        public static Color Red40 => Color.FromArgb(0xFF, 0xe5, 0x42, 0x5c);
        public static Color Red60 => Color.FromArgb(0xFF, 0xd3, 0x13, 0x32);
        public static Color Red80 => Color.FromArgb(0xFF, 0x99, 0x09, 0x21);
        public static Color Red90 => Color.FromArgb(0xFF, 0x60, 0x03, 0x12);
        public static Color Red100 => Color.FromArgb(0xFF, 0x26, 0x00, 0x06);

        /// <summary>
        /// Blue sits just above green at every step and red stays lowest, for example 1C, A5, B2 at
        /// step 40.
        /// </summary>
        public static Color Teal0 => Color.FromArgb(0xFF, 0xe0, 0xfc, 0xff);
        public static Color Teal10 => Color.FromArgb(0xFF, 0xb2, 0xf4, 0xfa);
        public static Color Teal20 => Color.FromArgb(0xFF, 0x7d, 0xe5, 0xef);
        public static Color Teal30 => Color.FromArgb(0xFF, 0x2a, 0xc6, 0xd5);
        public static Color Teal40 => Color.FromArgb(0xFF, 0x1c, 0xa5, 0xb2);
        public static Color Teal60 => Color.FromArgb(0xFF, 0x12, 0x8d, 0x99);
        public static Color Teal80 => Color.FromArgb(0xFF, 0x09, 0x64, 0x6c);
        public static Color Teal90 => Color.FromArgb(0xFF, 0x03, 0x43, 0x49);
        public static Color Teal100 => Color.FromArgb(0xFF, 0x00, 0x23, 0x26);
        
        /// <summary>
        /// This is the only entry outside a ramp. All channels are FF, so it is lighter than the 0
        /// step of every ramp.
        /// </summary>
        public static Color White => Color.FromArgb(0xFF, 0xff, 0xff, 0xff);
    }

}
