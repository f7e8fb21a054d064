/*
 * Defines the current palette as a ulong enum: hue scales numbered from 0 to 100, two grey ramps,
 * White, and UnknownColor at zero. Each member here has its own value, so turning a value back
 * into its name is unambiguous. Values from KnownColorsLegacy and SemanticKnownColors land on
 * members here through a plain numeric cast.
 */
namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// Values such as 229235255255 exceed the uint range, so the enum needs a ulong base.
    /// </summary>
    internal enum KnownCoreColors : ulong
    {
        Blue0 = 229235255255,
        Blue10 = 215224254255,
        Blue20 = 184200251255,
        Blue30 = 140166246255,
        Blue40 = 86121232255,
        Blue60 = 3781218255,
        Blue80 = 240158255,
        Blue90 = 2498255,
        Blue100 = 1038255,

        /// <summary>
        /// BlueGray has extra steps at 5 and 35. Legacy Neutral20 and Neutral40 land on BlueGray5
        /// and BlueGray35 by value.
        /// </summary>
        BlueGray0 = 244244246255,
        BlueGray5 = 226228233255,
        BlueGray10 = 205209220255,
        BlueGray20 = 194198212255,
        BlueGray30 = 173178195255,
        BlueGray35 = 153160179255,
        BlueGray40 = 135141162255,
        BlueGray50 = 121128150255,
        BlueGray60 = 100107129255,
        BlueGray70 = 8691108255,
        BlueGray80 = 717588255,
        BlueGray90 = 394046255,
        BlueGray100 = 222325255,

        Gold0 = 255244224255,
        Gold10 = 255234194255,
        Gold20 = 255221157255,
        Gold30 = 25519668255,
        Gold40 = 2551660255,
        Gold60 = 2011310255,
        Gold80 = 147950255,
        Gold90 = 92600255,
        Gold100 = 38250255,

        Green0 = 224255248255,
        Green10 = 190253239255,
        Green20 = 124244216255,
        Green30 = 24231183255,
        Green40 = 16192151255,
        Green60 = 10154120255,
        Green80 = 511590255,
        Green90 = 27759255,
        Green100 = 3829255,

        Magenta0 = 255229240255,
        Magenta10 = 254200221255,
        Magenta20 = 250172203255,
        Magenta30 = 240121168255,
        Magenta40 = 22570131255,
        Magenta60 = 2102497255,
        Magenta80 = 1531267255,
        Magenta90 = 96440255,
        Magenta100 = 38015255,

        /// <summary>
        /// No NeutralGray value appears in the legacy or semantic enums, so a cast from those never
        /// yields a NeutralGray member.
        /// </summary>
        NeutralGray0 = 245245245255,
        NeutralGray5 = 230230230255,
        NeutralGray10 = 215215215255,
        NeutralGray20 = 206206206255,
        NeutralGray30 = 188188188255,
        NeutralGray35 = 169169169255,
        NeutralGray40 = 151151151255,
        NeutralGray50 = 133133133255,
        NeutralGray60 = 114114114255,
        NeutralGray70 = 979797255,
        NeutralGray80 = 797979255,
        NeutralGray90 = 434343255,
        NeutralGray100 = 252525255,

        Purple0 = 243224255255,
        Purple10 = 230204251255,
        Purple20 = 218186242255,
        Purple30 = 193148226255,
        Purple40 = 164105207255,
        Purple60 = 13767188255,
        Purple80 = 9637138255,
        Purple90 = 581688255,
        Purple100 = 24438255,

        Red0 = 255235238255,
        Red10 = 254205213255,
        Red20 = 251171184255,
        Red30 = 241118138255,
        Red40 = 2296692255,
        Red60 = 2111950255,
        Red80 = 153933255,
        Red90 = 96318255,
        Red100 = 3806255,

        Teal0 = 224252255255,
        Teal10 = 178244250255,
        Teal20 = 125229239255,
        Teal30 = 42198213255,
        Teal40 = 28165178255,
        Teal60 = 18141153255,
        Teal80 = 9100108255,
        Teal90 = 36773255,
        Teal100 = 3538255,

        White = 255255255255,
        /// <summary>
        /// UnknownColor is zero, the enum's default. Casting UnknownColor from either other enum
        /// gives this member.
        /// </summary>
        UnknownColor = 0
    }
}
