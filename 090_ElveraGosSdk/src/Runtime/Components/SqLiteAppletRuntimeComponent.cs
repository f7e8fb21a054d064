/*
 * Keeps one shared SQLite connection per domain name, stored as a domain-named .sqlite3 file under
 * the per-user application data folder. Connect opens the file the first time a domain is asked
 * for and afterwards only raises its client count. Disconnect lowers the count and closes and
 * forgets the connection when it reaches zero. Exec and Query find the connection by the domain id
 * carried in the Connection, bind named parameters and run the statement, returning results or
 * errors as already-completed tasks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using static Elvera.Gos.Sdk.GOSSqliteTypes;
using Elvera.Gos.Sdk.Sqlite;
using LanguageExt;
using Microsoft.Data.Sqlite;
using static LanguageExt.Prelude;

namespace Elvera.Gos.Sdk.Runtime.Components
{
    /// <summary>
    /// Stores data in a location that is accessible from both UI and background applets.
    /// Current supports the `DEFAULT` domain only.
    /// </summary>
    public sealed class SqLiteAppletRuntimeComponent : AbstractGOSComponent, IGOSSqlite, IGOSWellKnownComponent
    {
        /// <summary>
        /// Resolved on every read: SpecialFolderOption.Create creates the application data folder
        /// if it is missing, and the subfolder is created here if absent, so callers can write into
        /// the returned path straight away.
        /// </summary>
        public static string StoragePath
        {
            get
            {
                string path = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData,
                        Environment.SpecialFolderOption.Create),
                    "com.elvera.ProjectLlama");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        
        // Here we store the open connections together with their number of clients
        private readonly Dictionary<string, ActiveSqLiteConnection> _connections = new Dictionary<string, ActiveSqLiteConnection>();

        public string ObjectName => "host.sqlite";

        public IGOSMessageHandler GetMessageHandler()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The connection id is the domain string itself, so callers of the same domain share one
        /// SqliteConnection, and each Connect needs one matching Disconnect before the file is
        /// closed.
        /// </summary>
        public Task<Connection> Connect(ConnectRequest request)
        {
            
            if (this._connections.TryGetValue(request.Domain, out var connection))
            {
                connection.Clients++;
                // ActiveSqLiteConnection is a struct, so the incremented copy must be stored back
                // or the new count is lost.
                this._connections[request.Domain] = connection;
            }
            else
            {
                string path = ResolveDatabasePath(request.Domain);
                if (path == null)
                {
                    // A domain that resolves outside the storage folder gives a faulted task, and
                    // nothing is opened or counted.
                    return Task.FromException<Connection>(new ArgumentException("Invalid domain"));
                }
                string connectionString = "Data Source=" + path;
                var db =
                    new SqliteConnection(connectionString);
                db.Open();
                this._connections.Add(request.Domain, new ActiveSqLiteConnection(db));
            }
            return Task.FromResult(new Connection(request.Domain));
        }

        /// <summary>
        /// Returns the full file path for a domain, or null when the combined path, with '..'
        /// segments resolved, is not inside the storage folder. The trailing separator on the
        /// prefix keeps a sibling folder such as app2 from matching a base named app. For example,
        /// DEFAULT gives base/DEFAULT.sqlite3, while ../x resolves above the base and gives null;
        /// case is ignored.
        /// </summary>
        private static string ResolveDatabasePath(string domain)
        {
            string basePath = Path.GetFullPath(StoragePath);
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? basePath
                : basePath + Path.DirectorySeparatorChar;
            string path = Path.GetFullPath(Path.Combine(basePath, domain + ".sqlite3"));
            return path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? path : null;
        }

        public Task<GOSNothing> Disconnect(Connection request)
        {
            if (this._connections.TryGetValue(request.Id, out var connection))
            {
                connection.Clients--;
                // Only the last client closes the file; two Connects followed by one Disconnect
                // leave Clients at 1 and the database open.
                if (connection.Clients == 0)
                {
                    connection.Db.Close();
                    this._connections.Remove(request.Id);
                }
                else
                {
                    this._connections[request.Id] = connection;
                }
            }
            else
            {
                // An unknown id, including one already closed by its last Disconnect, fails
                // without changing any state.
                return Task.FromException<GOSNothing>(new Exception("Connection not found"));
            }
            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> Exec(ExecRequest request)
        {
            if (this._connections.TryGetValue(request.Connection.Id, out var connection))
            {
                using (var cmd = new SqliteCommand(request.Statement, connection.Db))
                {
                    // Parameters are added only when Iter supplies bindings, and each key is used
                    // as the parameter name, so it must match the placeholder in the statement,
                    // including its prefix.
                    request.Bindings.Iter(bindings =>
                    {
                        foreach (var binding in bindings)
                        {
                            cmd.Parameters.AddWithValue(binding.Key, binding.Value);
                        }
                    });
                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                }
                return Task.FromResult(GOSNothing.Nothing);
            }
            else
            {
                return Task.FromException<GOSNothing>(new Exception("Connection not found"));
            }
        }

        public Task<QueryResult> Query(QueryRequest request)
        {
            if (this._connections.TryGetValue(request.Connection.Id, out var connection))
            {
                using (var cmd = new SqliteCommand(request.Statement, connection.Db))
                {
                    request.Bindings.Iter(bindings =>
                    {
                        foreach (var binding in bindings)
                        {
                            cmd.Parameters.AddWithValue(binding.Key, binding.Value);
                        }
                    });
                    cmd.Prepare();
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Column positions and names are read once from the reader before any row
                        // is read.
                        var columns = new List<ColumnBinding>();
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            columns.Add(new ColumnBinding(i, reader.GetName(i), reader.GetFieldType(i)));
                        }

                        var result = new List<Item>();
                        while (reader.Read())
                        {
                            var item = new Item();
                            foreach (var column in columns)
                            {
                                // Values are keyed by column name, so when two result columns
                                // share a name the later one overwrites the earlier; SQL NULL
                                // comes back as DBNull.Value.
                                item[column.Name] = reader.GetValue(column.Index);
                            }
                            result.Add(item);
                        }

                        return Task.FromResult(new QueryResult(result.ToArray()));
                    }
                }
            }
            else
            {
                return Task.FromException<QueryResult>(new Exception("Connection not found"));
            }
        }

        
    }
    
    internal readonly struct ColumnBinding
    {
        public ColumnBinding(int index, string name, Type type)
        {
            this.Index = index;
            this.Name = name;
            this.Type = type;
        }

        public int Index { get; }
        public string Name { get; }
        public Type Type { get; }
    }
    
    /// <summary>
    /// Pairs an open connection with the number of Connect calls that are still waiting for a
    /// Disconnect. Because it is a value type, each dictionary read is a copy, and every change to
    /// it must be written back.
    /// </summary>
    internal struct ActiveSqLiteConnection
    {
        public ActiveSqLiteConnection(SqliteConnection db)
        {
            this.Db = db;
            this.Clients = 1;
        }

        public SqliteConnection Db { get; }

        public int Clients { get; set; }
    }
}
