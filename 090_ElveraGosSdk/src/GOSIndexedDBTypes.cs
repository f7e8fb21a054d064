using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSIndexedDBTypes
    {
        /// <summary>
        /// Deletes the records that Query matches, as GetRequest reads them.
        /// </summary>
        public class DeleteRequest
        {
            public DeleteRequest(string connectionId, string objectStoreName, Query query)
            {
                ConnectionId = connectionId;
                ObjectStoreName = objectStoreName;
                Query = query;
            }

            public string ConnectionId { get; private set; }

            public string ObjectStoreName { get; private set; }

            public Query Query { get; private set; }
        }

        /// <summary>
        /// Carries no fields that a caller in this tree reads.
        /// </summary>
        public class DeleteResponse
        {
            public DeleteResponse()
            {
            }
        }
    }
}
