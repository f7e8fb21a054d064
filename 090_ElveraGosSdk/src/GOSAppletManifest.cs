/*
 * Describes one applet: its identifier, display name, version, kind, optional activation,
 * entry-point URI and the object and listener names it implements. The registry indexes manifests
 * by Id and by ImplementsObjects. The context reads Kind, Activation and EntryPoint to decide
 * which applets become background sandboxes. Nested wrappers hold a URL and an optional string
 * collection that can be built from JSON.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Elvera.Gos.Sdk
{
    public class GOSAppletManifest
    {
        public GOSAppletIdentifier Id { get; set; }
        public String DisplayName { get; set; }
        public String Version { get; set; }
        public GOSAppletKind Kind { get; set; }
        public GOSAppletActivation? Activation { get; set; }
        public Uri EntryPoint { get; set; }
        public List<String> ImplementsObjects { get; set; }
        public List<String> ImplementsListeners { get; set; }
        
        public GOSAppletManifest(string path)
        {
           
        }

        /// <summary>
        /// Stores each argument as given; the two lists are kept by reference, so later changes to
        /// them show through this manifest.
        /// </summary>
        public GOSAppletManifest(
            GOSAppletIdentifier id,
            string displayName,
            string version,
            GOSAppletKind kind,
            GOSAppletActivation? activation,
            Uri entryPoint,
            List<string> implementsObjects,
            List<string> implementsListeners)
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
        
        /// <summary>
        /// Contains a URL that is relative to a baseURL.
        /// </summary>
        public class RelativeURL
        {
            public Uri WrappedValue { get; set; }

            public RelativeURL(Uri wrappedValue)
            {
                WrappedValue = wrappedValue;
            }

            public RelativeURL(string json)
            {
                
            }
        }
        
        public class OptionalCollection<TCollection> where TCollection : ICollection<string>, new()
        {
            public TCollection WrappedValue { get; set; }
            public OptionalCollection(TCollection wrappedValue)
            {
                WrappedValue = wrappedValue;
            }
            
            public OptionalCollection(string json)
            {
                // Uses the SDK's shared serializer options, so "[\"a\",\"b\"]" gives a two-item
                // collection; the JSON text null leaves WrappedValue null.
                WrappedValue = System.Text.Json.JsonSerializer.Deserialize<TCollection>(json, GOSJsonSerializerOptions.SystemTextJsonSerializerOptions);
            }
        }
        
        private static class CodingUserInfoKeys
        {
            public const string BaseURL = "com.elvera.GOSAppletManifestBaseURL";
        }
    }

    
}
