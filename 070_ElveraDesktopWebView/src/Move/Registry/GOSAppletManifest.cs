using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Elvera.Gos.Sdk;

namespace Elvera.Desktop.WebView.Move.Registry
{
    public class GOSAppletManifest {
        public GOSAppletManifest(string path) {

        }

        /// <summary>
        /// ImplementsObjects must not be null, because RegisterApplet iterates it.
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
            }

            public Uri WrappedValue {get;set;}
        }

        /// <summary>
        /// Wraps a string collection built either from a value or from JSON text.
        /// </summary>
        public class OptionalCollection<TCollection>
        where TCollection : ICollection<string>, new() {
            public OptionalCollection(TCollection wrappedValue) {
                WrappedValue = wrappedValue;
            }

            public OptionalCollection(string json) {
                // Uses the shared serializer options. Invalid JSON throws JsonException, and the
                // literal null leaves WrappedValue null.
                WrappedValue = JsonSerializer.Deserialize<TCollection>(json, GOSJsonSerializerOptions.SystemTextJsonSerializerOptions);
            }

            public TCollection WrappedValue {get;set;}
        }

        static class CodingUserInfoKeys {
            public const string BaseURL = "com.elvera.GOSAppletManifestBaseURL";
        }
    }
}
