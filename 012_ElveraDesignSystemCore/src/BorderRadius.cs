using Elvera.DesignSystem.Core;

namespace Elvera.DesignSystem.Core
{
    public static class BorderRadius
    {
        public static double RadiusHalf => BorderRadiusType.RadiusHalf.ToDouble();

        public static double Radius1 => BorderRadiusType.Radius1.ToDouble();

        public static double Radius2 => BorderRadiusType.Radius2.ToDouble();

        public static double Radius3 => BorderRadiusType.Radius3.ToDouble();
    }
}
