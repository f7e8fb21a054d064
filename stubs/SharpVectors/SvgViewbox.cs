// Stand-in for SharpVectors' SvgViewbox (not served): a Viewbox that would show the SVG read from
// StreamSource. This is a stand-in renderer: it keeps the stream and shows an empty drawing.
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;

namespace SharpVectors.Converters
{
    public class SvgViewbox : Viewbox
    {
        private Stream streamSource;

        public Stream StreamSource
        {
            get { return streamSource; }
            set
            {
                streamSource = value;
                Child = new Image { Source = new DrawingImage(new DrawingGroup()) };
            }
        }
    }
}
