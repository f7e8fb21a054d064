using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSEditSessionEventsTypes
    {
        /// <summary>
        /// The text range that partial page mode now covers.
        /// </summary>
        public class PartialPageModeRequest
        {
            public PartialPageModeRequest(int start, int end)
            {
                Start = start;
                End = end;
            }

            public int Start { get; private set; }

            public int End { get; private set; }
        }
    }
}
