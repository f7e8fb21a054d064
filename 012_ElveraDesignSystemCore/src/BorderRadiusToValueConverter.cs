/*
 * Maps each BorderRadiusType step to a fixed size. Radius1 to Radius3 grow by 4 (4, 8, 12) and
 * RadiusHalf is half of Radius1 (2).
 */
namespace Elvera.DesignSystem.Core
{
    internal static class BorderRadiusToValueConverter 
    {
        public static double ToDouble(this BorderRadiusType radius)
        {
            switch (radius)
            {
                case BorderRadiusType.RadiusHalf:
                    return 2;
                case BorderRadiusType.Radius1:
                    return 4;
                case BorderRadiusType.Radius2:
                    return 8;
                case BorderRadiusType.Radius3:
                    return 12;
                // Returns 0 for any value not listed, such as an integer cast to the enum.
                default:
                    return 0;
            }
        }
    }
}
