/*
 * Gives applets SQLite databases kept as one file per domain under the user's application-data
 * folder, shared between clients by reference counting. Connect opens or reuses a connection keyed
 * by domain and returns that domain as the connection id. Exec and Query look that id up in the
 * same dictionary, bind named parameters and run the statement. Disconnect lowers the count and
 * closes the file at zero. Results come back as already-completed or already-faulted tasks.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Threading.Tasks;
using Elvera.Desktop.WebView.Move.Abstractions;
using Elvera.Gos.Sdk;
using Elvera.Gos.Sdk.Sqlite;
using Microsoft.Data.Sqlite;

namespace Elvera.Desktop.WebView.Move.Components{
    /// <summary>
    /// Holds a column's position, name and CLR type, captured once per query so each row is read by
    /// index.
    /// </summary>
    internal readonly struct ColumnBinding
    {
        public ColumnBinding(int index, string name, Type type)
        {
            Index = index;
            Name = name;
            Type = type;
        }

        public int Index { get; }
        public string Name { get; }
        public Type Type { get; }
    }
    
    /// <summary>
    /// Mutable struct pairing an open connection with its client count, which starts at 1 for the
    /// client that opened it.
    /// </summary>
    internal struct ActiveSqLiteConnection(SqliteConnection db)
    {
        public SqliteConnection Db { get; } = db;
        public int Clients { get; set; } = 1;
    }
    
    public sealed partial class SqLiteAppletRuntimeComponent : AbstractGOSComponent, IGOSSqlite, IGOSWellKnownComponent, IGOSComponent
    {
        private readonly Dictionary<string, ActiveSqLiteConnection> _connections = new();
        public static string StoragePath
        {
            get
            {
                // Evaluated on every access, and the folder is created if it is missing, so
                // callers can build file paths from it directly.
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
                    "com.elvera.ProjectLlama");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
        }

        public string ObjectName => "host.sqlite";

        public IGOSMessageHandler GetMessageHandler() => new GOSSqliteService(this);

        public Task<GOSSqliteTypes.Connection> Connect(GOSSqliteTypes.ConnectRequest request)
        {
            if (_connections.TryGetValue(request.Domain, out ActiveSqLiteConnection existingConnection))
            {
                // The dictionary holds a struct copy, so the raised count must be written back.
                // For example, a second Connect for the same domain moves Clients from 1 to 2.
                existingConnection.Clients++;
                _connections[request.Domain] = existingConnection;
            }
            else
            {
                // GetFullPath resolves relative segments in the domain before the containment
                // check. A domain such as ../x therefore resolves outside the storage folder and
                // is rejected.
                var dbPath = Path.GetFullPath(Path.Combine(StoragePath, $"{request.Domain}.sqlite3"));
                if (!IsInsideStoragePath(dbPath))
                {
                    return Task.FromException<GOSSqliteTypes.Connection>(new Exception("Invalid domain"));
                }

                var db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbPath }.ToString());
                db.Open();

                _connections.Add(request.Domain, new ActiveSqLiteConnection(db));
            }

            return Task.FromResult(new GOSSqliteTypes.Connection(request.Domain));
        }

        private static bool IsInsideStoragePath(string fullPath)
        {
            var root = Path.GetFullPath(StoragePath);
            // A trailing separator is added so that a sibling folder whose name merely begins with
            // the storage folder's name fails the case-insensitive prefix check.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }

            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public Task<GOSNothing> Disconnect(GOSSqliteTypes.Connection request)
        {
            if (_connections.TryGetValue(request.Id, out ActiveSqLiteConnection existingConnection))
            {
                // Example: two clients share a domain. The first Disconnect leaves Clients at 1
                // and writes the copy back; the second reaches 0, closes the database and removes
                // the entry.
                existingConnection.Clients--;
                if (existingConnection.Clients == 0)
                {
                    existingConnection.Db.Close();
                    _connections.Remove(request.Id);
                }
                else
                {
                    _connections[request.Id] = existingConnection;
                }
            }
            else
            {
                // An id that was never connected, or was already fully disconnected, yields a
                // faulted task.
                return Task.FromException<GOSNothing>(new Exception("Connection not found"));
            }

            return Task.FromResult(GOSNothing.Nothing);
        }

        public Task<GOSNothing> Exec(GOSSqliteTypes.ExecRequest request)
        {
            if (_connections.TryGetValue(request.Connection.Id, out ActiveSqLiteConnection existingConnection))
            {
                using var cmd = new SqliteCommand(request.Statement, existingConnection.Db);
                // Each binding's key and value are added as a named command parameter before the
                // command is prepared.
                request.Bindings.Iter(bindings =>
                {
                    foreach (KeyValuePair<string, object?> idx in bindings)
                    {
                        cmd.Parameters.AddWithValue(idx.Key, idx.Value);
                    }
                });
                cmd.Prepare();
                cmd.ExecuteNonQuery();
                return Task.FromResult(GOSNothing.Nothing);
            }

            return Task.FromException<GOSNothing>(new Exception("Connection not found"));
        }

        public Task<GOSSqliteTypes.QueryResult> Query(GOSSqliteTypes.QueryRequest request)
        {
            if (_connections.TryGetValue(request.Connection.Id, out ActiveSqLiteConnection existingConnection))
            {
                using var cmd = new SqliteCommand(request.Statement, existingConnection.Db);
                request.Bindings.Iter(bindings =>
                {
                    foreach (KeyValuePair<string, object?> idx in bindings)
                    {
                        cmd.Parameters.AddWithValue(idx.Key, idx.Value);
                    }
                });
                cmd.Prepare();
                using var reader = cmd.ExecuteReader();

                var columns = new List<ColumnBinding>();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    columns.Add(new ColumnBinding(i, reader.GetName(i), reader.GetFieldType(i)));
                }

                var items = new List<GOSSqliteTypes.Item>();

                while (reader.Read())
                {
                    var item = new GOSSqliteTypes.Item();
                    foreach (ColumnBinding column in columns)
                    {
                        // Each row becomes an Item keyed by column name, holding the raw value
                        // from GetValue.
                        item[column.Name] = reader.GetValue(column.Index);
                    }
                
                    items.Add(item);
                }

                // All rows are buffered into an array before the reader and command are disposed
                // at the end of this block.
                return Task.FromResult(new GOSSqliteTypes.QueryResult(items.ToArray()));
            }

            return Task.FromException<GOSSqliteTypes.QueryResult>(new Exception("Connection not found"));
        }
    }
}
