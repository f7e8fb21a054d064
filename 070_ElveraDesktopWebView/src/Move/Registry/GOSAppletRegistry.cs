/*
 * Keeps loaded applet manifests keyed by id, plus an index from each name in a manifest's
 * ImplementsObjects to the ids that list it. RegisterApplet fills both maps and the FindApplets
 * overloads read them. LoadBundledApplets scans a folder of applet folders and registers each
 * manifest it can read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Elvera.Desktop.WebView.Move.Registry
{
    public class GOSAppletRegistry {
        public void RegisterApplet(GOSAppletManifest manifest) {
            // Re-registering an id replaces its manifest but only adds to the name index, so the
            // id stays under names it was registered with before.
            _manifests[manifest.Id] = manifest;

            foreach (var className in manifest.ImplementsObjects) {
                HashSet<GOSAppletIdentifier>? identifierSet;
                if (!_implementedObjects.TryGetValue(className, out identifierSet)) {
                    identifierSet = new HashSet<GOSAppletIdentifier>();
                    _implementedObjects[className] = identifierSet;
                }
                // The set keeps each id once, even if a manifest repeats a name.
                identifierSet.Add(manifest.Id);
            }
        }

        public List<GOSAppletManifest> FindApplets() {
            return _manifests.Values.ToList();
        }

        public List<GOSAppletManifest> FindApplets(GOSAppletActivation activation) {
            // Manifests without an activation never match.
            return _manifests.Values.Where(m => m.Activation == activation).ToList();
        }

        public List<GOSAppletManifest> FindApplets(string target) {
            HashSet<GOSAppletIdentifier>? identifierSet;
            if (_implementedObjects.TryGetValue(target, out identifierSet)) {
                // Each id maps to the manifest currently stored for it.
                return identifierSet.Select(id => _manifests[id]).ToList();
            } else {
                return new List<GOSAppletManifest>();
            }
        }

        /// <summary>
        /// Each subfolder must hold an applet-manifest.json. A folder whose manifest fails to read
        /// or parse is skipped, and a missing or unreadable root loads nothing. If two folders
        /// share an id, the one read later wins.
        /// </summary>
        public void LoadBundledApplets(string appletDirectoryPath) {
            try {
                var appletDirPaths = Directory.GetDirectories(appletDirectoryPath);
                foreach (var appletDirPath in appletDirPaths) {
                    try {
                        var manifestPath = Path.Combine(appletDirPath, "applet-manifest.json");
                        var manifest = new GOSAppletManifest(manifestPath);
                        RegisterApplet(manifest);
                    } catch {
                        // Swallow exception...
                    }
                }
            } catch {
                // Swallow exception...
            }
        }

        private readonly Dictionary<GOSAppletIdentifier, GOSAppletManifest> _manifests = new Dictionary<GOSAppletIdentifier, GOSAppletManifest>();
        private readonly Dictionary<string, HashSet<GOSAppletIdentifier>> _implementedObjects = new Dictionary<string, HashSet<GOSAppletIdentifier>>();
    }
}
