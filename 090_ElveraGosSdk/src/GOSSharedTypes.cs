using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSSharedTypes
    {
        public class Size
        {
            public Size(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; private set; }

            public int Height { get; private set; }
        }
    }
}
