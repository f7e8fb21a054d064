/*
 * Keeps applet manifests in memory and answers lookups for all applets, by activation or by
 * implemented object name. RegisterApplet stores each manifest under its Id and adds that Id to a
 * per-object index, which FindApplets(target) maps back through the manifest store.
 * LoadBundledApplets walks one directory level and tries to register a manifest per subfolder,
 * skipping any that fail.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Elvera.Gos.Sdk
{
    public class GOSAppletRegistry 
    {
        /// <summary>
        /// Primary store; registering a second manifest with the same Id replaces the first.
        /// </summary>
        private readonly Dictionary<GOSAppletIdentifier, GOSAppletManifest> manifests = new Dictionary<GOSAppletIdentifier, GOSAppletManifest>();
        /// <summary>
        /// Maps an implemented object name to the Ids of applets implementing it; the set keeps
        /// each Id once per name.
        /// </summary>
        private readonly Dictionary<string, HashSet<GOSAppletIdentifier>> implementedObjects = new Dictionary<string, HashSet<GOSAppletIdentifier>>();

        /// <summary>
        /// Registers an applet manifest.
        /// </summary>
        public void RegisterApplet(GOSAppletManifest manifest)
        {
            // On re-registration the manifest is replaced, while Ids already added to the index
            // for other object names stay there.
            manifests[manifest.Id] = manifest;
            
            foreach (var target in manifest.ImplementsObjects)
            {
                if (!implementedObjects.TryGetValue(target, out var existingSet))
                {
                    existingSet = new HashSet<GOSAppletIdentifier>();
                    implementedObjects[target] = existingSet;
                }
                
                existingSet.Add(manifest.Id);
            }
        }

        /// <summary>
        /// Finds all applets.
        /// </summary>
        public List<GOSAppletManifest> FindApplets()
        {
            return manifests.Values.ToList();
        }

        /// <summary>
        /// Finds all applets that can be activated during activation.
        /// </summary>
        public List<GOSAppletManifest> FindApplets(GOSAppletActivation activation)
        {
            return manifests.Values.Where(m => m.Activation == activation).ToList();
        }

        /// <summary>
        /// Finds all applets that implement the specified target.
        /// </summary>
        public List<GOSAppletManifest> FindApplets(string target)
        {
            if (implementedObjects.TryGetValue(target, out var ids))
            {
                // Each indexed Id has a manifest, because RegisterApplet stores the manifest
                // before indexing it and nothing removes entries; order follows the hash set, not
                // registration.
                return ids.Select(id => manifests[id]).ToList();
            }
            
            // An unknown name yields an empty list, never null.
            return new List<GOSAppletManifest>();
        }

        /// <summary>
        /// Loads and registers all bundled applets located in appletDirectoryPath directory.
        /// </summary>
        public void LoadBundledApplets(string appletDirectoryPath)
        {
            try
            {
                var subdirs = Directory.GetDirectories(appletDirectoryPath);
                foreach (var subdirPath in subdirs)
                {
                    // A subfolder whose manifest cannot be built or registered is skipped so the
                    // remaining subfolders still load.
                    try
                    {
                        var manifest = new GOSAppletManifest(Path.Combine(subdirPath, "applet-manifest.json"));
                        RegisterApplet(manifest);
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            catch
            {
                // Directory might not exist
            }
        }
    }
}
