/*
 * Integer width and height fixed at construction, with no checks on their range.
 */
using System;

namespace Elvera.Desktop.WebView.Move.Utils
{
    public class GOSSize
    {
        public GOSSize(Int32 width, Int32 height)
        {
            this.Width = width;
            this.Height = height;
        }

        public Int32 Width { get; private set; }

        public Int32 Height { get; private set; }
    }
}
