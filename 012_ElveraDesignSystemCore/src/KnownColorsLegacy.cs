/*
 * Names an older colour palette as a ulong-backed enum whose members hold numeric colour keys, not
 * ordinals. Many names share one value, both within a hue scale and across hues. Every non-zero
 * value here also appears in KnownCoreColors, so a numeric cast carries a legacy name onto a core
 * one.
 */
namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// The ulong base is needed because most values, such as 229235255255, exceed the int and uint
    /// ranges.
    /// </summary>
    internal enum KnownColorsLegacy : ulong
    {
        Blue1 = 229235255255,
        Blue10 = 215224254255,
        Blue20 = 184200251255,
        Blue30 = 140166246255,
        Blue40 = 86121232255,
        /// <summary>
        /// Blue50 repeats Blue40's value. With such aliases, Enum.ToString on the value returns one
        /// of the names, and .NET does not say which, so compare values rather than names.
        /// </summary>
        Blue50 = 86121232255,
        Blue60 = 3781218255,
        Blue70 = 240158255,
        Coral1 = 255235238255,
        Coral10 = 254205213255,
        Coral30 = 241118138255,
        Coral40 = 241118138255,
        Coral50 = 2296692255,
        Coral60 = 2111950255,
        Cyan1 = 224252255255,
        Cyan10 = 224252255255,
        Cyan20 = 178244250255,
        Cyan30 = 125229239255,
        Cyan40 = 42198213255,
        Cyan50 = 42198213255,
        Cyan60 = 28165178255,
        Green1 = 224255248255,
        Green10 = 190253239255,
        Green20 = 124244216255,
        Green30 = 124244216255,
        Green40 = 24231183255,
        Green50 = 16192151255,
        Green60 = 10154120255,
        Green70 = 511590255,
        Indigo1 = 243224255255,
        Indigo10 = 230204251255,
        Indigo20 = 218186242255,
        Indigo30 = 193148226255,
        Indigo40 = 164105207255,
        Indigo50 = 164105207255,
        Indigo60 = 13767188255,
        Indigo70 = 9637138255,
        /// <summary>
        /// Lime reuses Green's values, Coral reuses Red's, and Purple's values all occur in Indigo,
        /// so a comparison by value cannot tell these hues apart.
        /// </summary>
        Lime1 = 224255248255,
        Lime10 = 190253239255,
        Lime20 = 190253239255,
        Lime30 = 124244216255,
        Lime40 = 24231183255,
        Lime50 = 24231183255,
        Magenta1 = 255229240255,
        Magenta10 = 254200221255,
        Magenta30 = 240121168255,
        Magenta40 = 240121168255,
        Magenta60 = 22570131255,
        Magenta70 = 1531267255,
        Neutral0 = 255255255255,
        Neutral1 = 244244246255,
        /// <summary>
        /// Neutral1 and Neutral10 share a value. Cast to KnownCoreColors it becomes BlueGray0, and
        /// Neutral20 becomes BlueGray5, so step numbers do not line up between the palettes.
        /// </summary>
        Neutral10 = 244244246255,
        Neutral20 = 226228233255,
        Neutral30 = 194198212255,
        Neutral40 = 153160179255,
        Neutral50 = 121128150255,
        Neutral60 = 8691108255,
        Neutral70 = 717588255,
        Neutral80 = 394046255,
        Neutral90 = 222325255,
        Purple1 = 243224255255,
        Purple10 = 230204251255,
        Purple20 = 193148226255,
        Purple30 = 164105207255,
        Purple40 = 164105207255,
        Purple50 = 13767188255,
        Purple60 = 13767188255,
        Red1 = 255235238255,
        Red10 = 254205213255,
        Red20 = 251171184255,
        Red30 = 241118138255,
        Red40 = 2296692255,
        Red50 = 2111950255,
        Red60 = 2111950255,
        Red70 = 153933255,
        Sky1 = 224252255255,
        Sky10 = 178244250255,
        Sky20 = 125229239255,
        Sky30 = 42198213255,
        Sky40 = 28165178255,
        Sky50 = 28165178255,
        Sky60 = 18141153255,
        Sky70 = 9100108255,
        Yellow1 = 255244224255,
        Yellow10 = 255234194255,
        Yellow20 = 255221157255,
        Yellow30 = 25519668255,
        Yellow40 = 25519668255,
        Yellow50 = 2551660255,
        Yellow60 = 2551660255,
        Yellow70 = 2011310255,
        Yellow80 = 147950255,
        YellowBrand1 = 255244224255,
        YellowBrand10 = 255244224255,
        YellowBrand20 = 255234194255,
        YellowBrand30 = 255234194255,
        YellowBrand40 = 255221157255,
        YellowBrand50 = 255221157255,
        /// <summary>
        /// Zero is default(KnownColorsLegacy), so an unassigned field of this type reads as
        /// UnknownColor.
        /// </summary>
        UnknownColor = 0
    }
}
