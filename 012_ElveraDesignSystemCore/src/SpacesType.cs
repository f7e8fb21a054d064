/*
 * Lists spacing steps with implicit values counting up from 0, so Space8 equals 6, not 8.
 */
namespace Elvera.DesignSystem.Core
{
    public enum SpacesType
    {
        SpaceQuarter,
        SpaceHalf,
        Space1,
        Space2,
        Space3,
        Space4,
        Space5,
        Space6,
        Space8,
        Space10,
        Space12,
        Space14,
        Space16,
        Space18,
        Space20
    }
}
