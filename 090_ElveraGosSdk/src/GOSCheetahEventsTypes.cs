using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSCheetahEventsTypes
    {
        public class SetSelectionContextRequest
        {
            public SetSelectionContextRequest(GOSSharedTypes.TextRange range, SelectionContextVisibility visibility)
            {
                Range = range;
                Visibility = visibility;
            }

            public GOSSharedTypes.TextRange Range { get; private set; }

            public SelectionContextVisibility Visibility { get; private set; }
        }
    }
}
