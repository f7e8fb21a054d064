using System.Drawing;
using System.Windows.Forms;

using stdole;


namespace Elvera.AddIn.UI.Extensions
{
    public class ImageToIPictureConverter : AxHost
    {
        private static int CallCounter = 0;

        /// <summary>
        /// Derived from AxHost only to reach its protected static GetIPictureDispFromPicture; no
        /// instance is ever created.
        /// </summary>
        private ImageToIPictureConverter()
            : base(string.Empty)
        {
        }

        /// <summary>
        /// Convert an Image to a picture object for the ribbon button
        /// </summary>
        public static Picture Convert(Image image)
        {
            //
            // Every once in a while, we GC.
            //
            if (CallCounter++ > 25)
            {
                // The post-increment tests the old value, so collection runs on the 27th call and
                // every 27 calls after each reset.
                System.GC.Collect();
                CallCounter = 0;
            }


            // GetIPictureDispFromPicture shouldn't throw an exception normally
            // unless .NET throws one in the conversion process.
            //
            return (Picture)AxHost.GetIPictureDispFromPicture(image);
        }
    }
}
