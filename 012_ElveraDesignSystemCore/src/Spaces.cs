namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// Properties cover Quarter, Half, 1 to 6, then even steps 8 through 20; there is no Space7 or
    /// Space9 property.
    /// </summary>
    public static class Spaces
    {
        public static double SpaceQuarter {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.SpaceQuarter);
            }
        }

        public static double SpaceHalf {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.SpaceHalf);
            }
        }

        public static double Space1 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space1);
            }
        }

        public static double Space2 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space2);
            }
        }

        public static double Space3 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space3);
            }
        }
        
        /// <summary>
        /// For example SpacesType.Space4 falls into the case returning 16, which is 4 × 4.
        /// </summary>
        public static double Space4 
        {
            get 
            {
                return SpaceToValueConverter.ToDouble(SpacesType.Space4);
            }
        }

        public static double Space5 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space5);
            }
        }

        public static double Space6 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space6);
            }
        }

        public static double Space8 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space8);
            }
        }

        public static double Space10 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space10);
            }
        }

        public static double Space12 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space12);
            }
        }

        public static double Space14 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space14);
            }
        }

        public static double Space16 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space16);
            }
        }

        public static double Space18 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space18);
            }
        }

        public static double Space20 {
            get {
                return SpaceToValueConverter.ToDouble(SpacesType.Space20);
            }
        }
    }

    /// <summary>
    /// Internal, so only this assembly can call the conversion; outside code reads the Spaces
    /// properties instead.
    /// </summary>
    internal static class SpaceToValueConverter
    {
        /// <summary>
        /// Declared as an extension on SpacesType, though Spaces calls it in static form; returns
        /// the size for a matched member and falls through to 0 otherwise.
        /// </summary>
        public static double ToDouble(this SpacesType space) {
            switch (space) {
                // SpaceQuarter and SpaceHalf are the only sub-unit steps: 1 and 2, a quarter and a
                // half of the 4-unit base.
                case SpacesType.SpaceQuarter:
                    return 1;

                case SpacesType.SpaceHalf:
                    return 2;

                case SpacesType.Space1:
                    return 4;

                case SpacesType.Space2:
                    return 8;

                case SpacesType.Space3:
                    return 12;

                case SpacesType.Space4:
                    return 16;

                case SpacesType.Space5:
                    return 20;

                case SpacesType.Space6:
                    return 24;

                case SpacesType.Space8:
                    return 32;

                case SpacesType.Space10:
                    return 40;

                // Space12 gives 48 by the same rule, 12 × 4.
                case SpacesType.Space12:
                    return 48;

                case SpacesType.Space14:
                    return 56;

                case SpacesType.Space16:
                    return 64;

                case SpacesType.Space18:
                    return 72;

                case SpacesType.Space20:
                    return 80;
            }

            // Reached for any value with no case above, such as an integer cast to SpacesType that
            // matches none of them; 0 means no spacing rather than an error.
            return 0;
        }
    }
}
