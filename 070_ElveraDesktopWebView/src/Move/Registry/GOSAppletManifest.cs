/*
 * Builds an applet manifest either from an applet-manifest.json file or from values given in code.
 * The file constructor parses the JSON into nodes and reads each field on its own. It passes the
 * entry point and the two name lists through the nested wrapper classes, which re-read a node's
 * JSON text with System.Text.Json. The result is a set of mutable properties that the registry
 * indexes by Id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Registry
{
    public class GOSAppletManifest {
        /// <summary>
        /// Reads an applet-manifest.json file. The entry point is resolved against the manifest's
        /// folder; implementsObjects and implementsListeners may be left out and read as empty.
        /// </summary>
        public GOSAppletManifest(string path) {
            var options = GOSJsonSerializerOptions.SystemTextJsonSerializerOptions;
            var json = JsonNode.Parse(File.ReadAllText(path))!;
            // The manifest's absolute file path, as a URI, is the base that a relative entry point
            // resolves against.
            var baseUrl = new Uri(Path.GetFullPath(path));

            Id = new GOSAppletIdentifier((string)json["id"]!);
            DisplayName = (string?)json["displayName"];
            Version = (string?)json["version"];
            Kind = json["kind"].Deserialize<GOSAppletKind>(options);
            Activation = json["activation"]?.Deserialize<GOSAppletActivation>(options);
            EntryPoint = new Uri(baseUrl, new RelativeURL(json["entryPoint"]!.ToJsonString()).WrappedValue);
            // A missing list, or one set to JSON null, is read as the text "[]" and gives an empty
            // list.
            ImplementsObjects = new OptionalCollection<List<string>>(json["implementsObjects"]?.ToJsonString() ?? "[]").WrappedValue;
            ImplementsListeners = new OptionalCollection<List<string>>(json["implementsListeners"]?.ToJsonString() ?? "[]").WrappedValue;
        }

        /// <summary>
        /// Takes the values as given, with no checks and no path resolution.
        /// </summary>
        public GOSAppletManifest(GOSAppletIdentifier id, string displayName, string version, GOSAppletKind kind, GOSAppletActivation? activation, Uri entryPoint, List<string> implementsObjects, List<string> implementsListeners)
        {
            Id = id;
            DisplayName = displayName;
            Version = version;
            Kind = kind;
            Activation = activation;
            EntryPoint = entryPoint;
            ImplementsObjects = implementsObjects;
            ImplementsListeners = implementsListeners;
        }

        public GOSAppletIdentifier Id { get; set; }
        public string DisplayName { get; set; }
        public string Version { get; set; }
        public GOSAppletKind Kind { get; set; }
        public GOSAppletActivation? Activation { get; set; }
        public Uri EntryPoint { get; set; }
        public List<string> ImplementsObjects { get; set; }
        public List<string> ImplementsListeners { get; set; }

        public class RelativeURL {
            public RelativeURL(Uri wrappedValue) {
                WrappedValue = wrappedValue;
            }

            public RelativeURL(string json) {
                // The JSON text must hold a string, whose quotes are removed by deserializing.
                // RelativeOrAbsolute lets both kinds of URL through.
                WrappedValue = new Uri(JsonSerializer.Deserialize<string>(json)!, UriKind.RelativeOrAbsolute);
            }

            public Uri WrappedValue {get;set;}
        }

        public class OptionalCollection<TCollection>
        where TCollection : ICollection<string>, new() {
            public OptionalCollection(TCollection wrappedValue) {
                WrappedValue = wrappedValue;
            }

            public OptionalCollection(string json) {
                WrappedValue = JsonSerializer.Deserialize<TCollection>(json, GOSJsonSerializerOptions.SystemTextJsonSerializerOptions);
            }

            public TCollection WrappedValue {get;set;}
        }

        static class CodingUserInfoKeys {
            public const string BaseURL = "com.elvera.GOSAppletManifestBaseURL";
        }
    }
}
