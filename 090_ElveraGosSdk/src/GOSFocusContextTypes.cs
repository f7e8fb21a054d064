using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSFocusContextTypes
    {
        /// <summary>
        /// Carries no fields that a caller in this tree reads.
        /// </summary>
        public class Context
        {
            public Context()
            {
            }
        }
    }
}
