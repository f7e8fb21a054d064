/*
 * Integer rectangle given by position and size. The setters are private, so the values are fixed
 * once it is built.
 */
using System;

namespace Elvera.Desktop.WebView.Move.Utils
{
    public class GOSRect
    {
        public GOSRect(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Int32 X { get; private set; }

        public Int32 Y { get; private set; }

        public Int32 Width { get; private set; }

        public Int32 Height { get; private set; }
    }
}
