namespace Elvera.Utils
{
    public static class Location
    {
        public static Location<double> CreateFromDouble(double x, double y) => new Location<double>(x, y);
    }
}
