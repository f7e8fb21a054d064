using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSSqliteTypes
    {
        /// <summary>
        /// The handle Connect returns; its Id is the connected domain.
        /// </summary>
        public class Connection
        {
            public Connection(string id)
            {
                Id = id;
            }

            public string Id { get; private set; }
        }
    }
}
