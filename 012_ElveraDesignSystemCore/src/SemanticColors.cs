/*
 * Defines semantic colors as WPF System.Windows.Media.Color values grouped by use: background,
 * border, icon and text. Every property is static and expression-bodied, so each read builds a
 * fresh opaque Color (A = 255) from literal byte channels; nothing is cached and no state is
 * shared. Many tokens repeat the same RGB triple under different roles, but each is a separate
 * literal, so editing one leaves its twins unchanged.
 */
namespace Elvera.DesignSystem.Core
{
    /// <summary>
    /// Sealed with only a private constructor, the class cannot be instantiated or subclassed from
    /// outside, so its colors are reached only through the static properties.
    /// </summary>
    public sealed class SemanticColors
    {
        #region Background colors

        /// <summary>
        /// Declaring this empty private constructor also suppresses the default public one C# would
        /// otherwise add.
        /// </summary>
        private SemanticColors()
        {
        }

        /// <summary>
        /// Channels are bytes, so each literal must lie in 0 to 255. For example R = 5, G = 115, B
        /// = 90 is hex #05735A, the same triple used by the Engagement and Success backgrounds and
        /// the Add and Success border, icon and text tokens.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundAddDefault 
            => new System.Windows.Media.Color() 
            { 
                A = 255, 
                R = 5, 
                G = 115, 
                B = 90 
            };
        /// <summary>
        /// Subdued backgrounds are light tints paired with their Default; this one, (224, 255, 248)
        /// or hex #E0FFF8, recurs for Engagement and Success.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundAddSubdued 
            => new System.Windows.Media.Color() 
            { 
                A = 255, 
                R = 224, 
                G = 255, 
                B = 248 
            };
        /// <summary>
        /// Pure white (255, 255, 255), the same triple as the Inverse border, icon and text tokens.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundBaseDefault 
            => new System.Windows.Media.Color() 
            { 
                A = 255,
                R = 255,
                G = 255,
                B = 255
            };
        /// <summary>
        /// (244, 244, 246), hex #F4F4F6, is also the Business subdued background.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundBaseSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 244, 
            G = 244, 
            B = 246 
        };
        /// <summary>
        /// Brand blue (37, 81, 218), hex #2551DA, is shared with the Clarity background and the
        /// Brand border, icon and text tokens.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundBrandDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 37,
            G = 81,
            B = 218
        };
        public static System.Windows.Media.Color ColorBackgroundBrandSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 229, 
            G = 235,
            B = 255
        };
        /// <summary>
        /// Business default (100, 107, 129), hex #646B81, matches Neutral default, the Base default
        /// border and icon, and the Base subdued text.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundBusinessDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 100, 
            G = 107,
            B = 129
        };
        public static System.Windows.Media.Color ColorBackgroundBusinessSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 244, 
            G = 244,
            B = 246
        };
        /// <summary>
        /// Clarity repeats the Brand pair exactly, default and subdued.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundClarityDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 37, 
            G = 81,
            B = 218
        };
        public static System.Windows.Media.Color ColorBackgroundClaritySubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 229, 
            G = 235,
            B = 255
        };
        /// <summary>
        /// Correctness, Critical and Delete all use red (211, 19, 50), hex #D31332, with subdued
        /// tint (255, 235, 238).
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundCorrectnessDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 211, 
            G = 19,
            B = 50
        };
        public static System.Windows.Media.Color ColorBackgroundCorrectnessSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255, 
            G = 235,
            B = 238
        };
        public static System.Windows.Media.Color ColorBackgroundCriticalDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 211, 
            G = 19,
            B = 50
        };
        public static System.Windows.Media.Color ColorBackgroundCriticalSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255, 
            G = 235,
            B = 238
        };
        public static System.Windows.Media.Color ColorBackgroundDeleteDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 211,
            G = 19,
            B = 50
        };
        public static System.Windows.Media.Color ColorBackgroundDeleteSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255,
            G = 235,
            B = 238
        };
        /// <summary>
        /// Delivery has its own purple pair: default (137, 67, 188), subdued (243, 224, 255).
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundDeliveryDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 137,
            G = 67,
            B = 188
        };
        public static System.Windows.Media.Color ColorBackgroundDeliverySubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 243,
            G = 224,
            B = 255
        };
        /// <summary>
        /// Engagement repeats the Add pair exactly.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundEngagementDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 5, 
            G = 115,
            B = 90
        };
        public static System.Windows.Media.Color ColorBackgroundEngagementSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 224, 
            G = 255,
            B = 248
        };
        /// <summary>
        /// Neutral has a Default here and no Subdued counterpart; its value equals Business
        /// default.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundNeutralDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 100, 
            G = 107,
            B = 129
        };
        /// <summary>
        /// Plagiarism uses teal (9, 100, 108), hex #09646C, with subdued tint (224, 252, 255).
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundPlagiarismDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 9,
            G = 100, 
            B = 108
        };
        public static System.Windows.Media.Color ColorBackgroundPlagiarismSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 224, 
            G = 252,
            B = 255
        };
        /// <summary>
        /// Premium default (255, 196, 68) is a bright yellow; its subdued tint (255, 244, 224) is
        /// the same as Warning subdued.
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundPremiumDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255, 
            G = 196,
            B = 68
        };
        public static System.Windows.Media.Color ColorBackgroundPremiumSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255, 
            G = 244,
            B = 224
        };
        public static System.Windows.Media.Color ColorBackgroundSuccessDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 5, 
            G = 115,
            B = 90
        };
        public static System.Windows.Media.Color ColorBackgroundSuccessSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 224, 
            G = 255,
            B = 248
        };
        /// <summary>
        /// Warning default (147, 95, 0), hex #935F00, is lighter than the Warning icon and text
        /// color (92, 60, 0).
        /// </summary>
        public static System.Windows.Media.Color ColorBackgroundWarningDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 147, 
            G = 95,
            B = 0
        };
        public static System.Windows.Media.Color ColorBackgroundWarningSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255, 
            G = 244,
            B = 224
        };

        #endregion Background colors

        #region Border colors

        /// <summary>
        /// Border subdued tints are stronger than the matching background tints: Add goes from
        /// (224, 255, 248) as background to (124, 244, 216) as border.
        /// </summary>
        public static System.Windows.Media.Color ColorBorderAddDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 5,
            G = 115,
            B = 90
        };
        public static System.Windows.Media.Color ColorBorderAddSubdued => new System.Windows.Media.Color() 
        { 
            A = 255,
            R = 124,
            G = 244,
            B = 216
        };
        /// <summary>
        /// Base border default is the gray (100, 107, 129); Base subdued (205, 209, 220) is
        /// lighter, and Base inverse is white.
        /// </summary>
        public static System.Windows.Media.Color ColorBorderBaseDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 100,
            G = 107,
            B = 129
        };
        public static System.Windows.Media.Color ColorBorderBaseSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 205,
            G = 209,
            B = 220
        };
        public static System.Windows.Media.Color ColorBorderBaseInverse => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255,
            G = 255,
            B = 255
        };
        public static System.Windows.Media.Color ColorBorderBrandDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 37,
            G = 81, 
            B = 218
        };
        /// <summary>
        /// Brand border subdued (184, 200, 251) sits between the brand background tint (229, 235,
        /// 255) and brand default.
        /// </summary>
        public static System.Windows.Media.Color ColorBorderBrandSubdued => new System.Windows.Media.Color() 
        { 
            A = 255,
            R = 184,
            G = 200,
            B = 251
        };
        public static System.Windows.Media.Color ColorBorderBusinessDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 100, 
            G = 107,
            B = 129
        };
        /// <summary>
        /// Business subdued border (194, 198, 212) differs from Base subdued border (205, 209, 220)
        /// even though their subdued backgrounds match.
        /// </summary>
        public static System.Windows.Media.Color ColorBorderBusinessSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 194, 
            G = 198,
            B = 212
        };
        /// <summary>
        /// Critical and Delete borders share default (211, 19, 50) and subdued (251, 171, 184).
        /// </summary>
        public static System.Windows.Media.Color ColorBorderCriticalDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 211, 
            G = 19,
            B = 50
        };
        public static System.Windows.Media.Color ColorBorderCriticalSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 251, 
            G = 171,
            B = 184
        };
        public static System.Windows.Media.Color ColorBorderDeleteDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 211,
            G = 19, 
            B = 50
        };
        public static System.Windows.Media.Color ColorBorderDeleteSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 251,
            G = 171,
            B = 184
        };
        /// <summary>
        /// Premium and Warning subdued borders share (255, 221, 157), but their defaults differ:
        /// Premium (255, 196, 68), Warning (147, 95, 0).
        /// </summary>
        public static System.Windows.Media.Color ColorBorderPremiumDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255, 
            G = 196,
            B = 68
        };
        public static System.Windows.Media.Color ColorBorderPremiumSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255, 
            G = 221,
            B = 157
        };
        public static System.Windows.Media.Color ColorBorderSuccessDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 5, 
            G = 115, 
            B = 90
        };
        public static System.Windows.Media.Color ColorBorderSuccessSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 124, 
            G = 244, 
            B = 216
        };
        public static System.Windows.Media.Color ColorBorderWarningDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 147, 
            G = 95, 
            B = 0
        };
        public static System.Windows.Media.Color ColorBorderWarningSubdued => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255, 
            G = 221, 
            B = 157
        };

        #endregion Border colors

        #region Icon colors

        /// <summary>
        /// Icon tokens come only as Default or Inverse; each Default reuses the background default
        /// of the same role except Base, Premium and Warning.
        /// </summary>
        public static System.Windows.Media.Color ColorIconAddDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 5, 
            G = 115, 
            B = 90
        };
        public static System.Windows.Media.Color ColorIconBaseDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 100, 
            G = 107,
            B = 129
        };
        public static System.Windows.Media.Color ColorIconBaseInverse => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 255,
            G = 255,
            B = 255
        };
        public static System.Windows.Media.Color ColorIconBrandDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 37, 
            G = 81, 
            B = 218
        };
        public static System.Windows.Media.Color ColorIconBusinessDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 100, 
            G = 107,
            B = 129
        };
        public static System.Windows.Media.Color ColorIconCriticalDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 211, 
            G = 19,
            B = 50
        };
        public static System.Windows.Media.Color ColorIconDeleteDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 211, 
            G = 19,
            B = 50
        };
        /// <summary>
        /// Premium icon uses dark brown (92, 60, 0), hex #5C3C00, not the yellow background
        /// default; Warning icon uses the same triple.
        /// </summary>
        public static System.Windows.Media.Color ColorIconPremiumDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 92, 
            G = 60, 
            B = 0
        };
        public static System.Windows.Media.Color ColorIconSuccessDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 5, 
            G = 115, 
            B = 90
        };
        public static System.Windows.Media.Color ColorIconWarningDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 92, 
            G = 60, 
            B = 0
        };

        #endregion Icon colors

        #region Text colors

        public static System.Windows.Media.Color ColorTextAddDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 5,
            G = 115,
            B = 90
        };
        /// <summary>
        /// Near-black (22, 23, 25), hex #161719, appears only here; Base subdued text reuses the
        /// gray (100, 107, 129).
        /// </summary>
        public static System.Windows.Media.Color ColorTextBaseDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 22, 
            G = 23,
            B = 25
        };
        public static System.Windows.Media.Color ColorTextBaseSubdued => new System.Windows.Media.Color() 
        { 
            A = 255,
            R = 100,
            G = 107,
            B = 129
        };
        public static System.Windows.Media.Color ColorTextBaseInverse => new System.Windows.Media.Color() 
        { 
            A = 255,
            R = 255,
            G = 255,
            B = 255
        };
        public static System.Windows.Media.Color ColorTextBrandDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 37, 
            G = 81,
            B = 218
        };
        public static System.Windows.Media.Color ColorTextBusinessDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 100,
            G = 107, 
            B = 129
        };
        public static System.Windows.Media.Color ColorTextCriticalDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 211, 
            G = 19,
            B = 50
        };
        public static System.Windows.Media.Color ColorTextDeleteDefault => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 211, 
            G = 19, 
            B = 50
        };
        /// <summary>
        /// Premium and Warning text match their icon colors at (92, 60, 0).
        /// </summary>
        public static System.Windows.Media.Color ColorTextPremiumDefault  => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 92, 
            G = 60, 
            B = 0
        };
        public static System.Windows.Media.Color ColorTextSuccessDefault  => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 5, 
            G = 115, 
            B = 90
        };
        public static System.Windows.Media.Color ColorTextWarningDefault  => new System.Windows.Media.Color() 
        { 
            A = 255, 
            R = 92, 
            G = 60, 
            B = 0
        };

        #endregion Text colors
    }
}
