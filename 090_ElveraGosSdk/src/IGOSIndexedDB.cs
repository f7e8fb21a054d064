/*
 * Declares an IndexedDB-style contract with two groups of calls. Schema calls create and delete
 * object stores, indexes and full-text indexes, alongside calls to begin and finish a version
 * change. Data calls connect, disconnect, set, get and delete. Each call is asynchronous and takes
 * its own request type.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSIndexedDBTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSIndexedDB
    {
        Task<VersionChangeResponse> BeginVersionChange(VersionChangeRequest request);
        Task<GOSNothing> FinishVersionChange(FinishVersionChangeRequest request);
        Task<GOSNothing> CreateObjectStore(CreateObjectStoreRequest request);
        Task<GOSNothing> DeleteObjectStore(DeleteObjectStoreRequest request);
        Task<GOSNothing> CreateIndex(CreateIndexRequest request);
        Task<GOSNothing> CreateFullTextIndex(CreateFullTextIndexRequest request);
        Task<GOSNothing> DeleteIndex(DeleteIndexRequest request);
        /// <summary>
        /// Connect, Set, Get and Delete each return their own response type, while the schema calls
        /// complete with GOSNothing.
        /// </summary>
        Task<ConnectResponse> Connect(ConnectRequest request);
        Task<GOSNothing> Disconnect(DisconnectRequest request);
        Task<SetResponse> Set(SetRequest request);
        Task<GetResponse> Get(GetRequest request);
        Task<DeleteResponse> Delete(DeleteRequest request);
    }
}
