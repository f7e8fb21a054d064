/*
 * Names four border radius steps as enum members with fixed integer values 0 to 3.
 */
namespace Elvera.DesignSystem.Core
{
    public enum BorderRadiusType
    {
        RadiusHalf  = 0,
        Radius1     = 1,
        Radius2     = 2,
        Radius3     = 3,
    }
}
