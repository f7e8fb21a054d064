/*
 * Declares SQLite access: Connect returns a Connection that Disconnect takes back, Exec completes
 * with GOSNothing, and Query returns a QueryResult.
 */
using System;
using System.Threading.Tasks;
using Elvera;
using Elvera.Gos.Sdk;
using static Elvera.Gos.Sdk.GOSSqliteTypes;
using Hash = System.UInt32;

namespace Elvera.Gos.Sdk
{
    public interface IGOSSqlite
    {
        Task<Connection> Connect(ConnectRequest request);
        Task<GOSNothing> Disconnect(Connection request);
        Task<GOSNothing> Exec(ExecRequest request);
        Task<QueryResult> Query(QueryRequest request);
    }
}
