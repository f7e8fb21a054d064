/*
 * Deletes older installed copies of the app that sit as sibling folders beside the running
 * executable's folder, keeping only the newest few. The running executable's path comes from
 * ICurrentProcessInfo, and the parent of its folder is treated as the versions folder. A sibling
 * folder is chosen when its name parses as a Version lower than the given one and it contains the
 * app executable. Errors are returned rather than thrown, paired with the version strings that
 * were actually deleted.
 */
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;

namespace Elvera.Desktop.Services.ApplicationUpdateFileManagement
{
    public class ApplicationUpdateVersionFileHelper
    {
        private const string _appFileName = "Elvera.Desktop.exe";

        private readonly IFileSystem _fileSystem;
        private readonly ICurrentProcessInfo _currentProcessInfo;

        public ApplicationUpdateVersionFileHelper(IFileSystem fileSystem, ICurrentProcessInfo currentProcessInfo)
        {
            _fileSystem = fileSystem;
            _currentProcessInfo = currentProcessInfo;
        }

        /// <summary>
        /// Uses the real disk and the real current process; the other constructor lets tests
        /// substitute both.
        /// </summary>
        public ApplicationUpdateVersionFileHelper()
            : this(fileSystem: new FileSystem(), currentProcessInfo: new CurrentProcessInfo())
        {
        }

        /// <summary>
        /// Example: folders 1.0, 1.1 and 1.2 under current 2.0 with the default of 1 are sorted to
        /// 1.2, 1.1, 1.0, and Skip(1) keeps 1.2 while deleting 1.1 and 1.0; passing 0 deletes every
        /// match.
        /// </summary>
        public (Exception, List<string>) CleanupOldAppVersions(Version currentVersion, ushort countOldVersionsToKeep = 1)
        {
            try
            {
                var exeFullPath = _currentProcessInfo.GetExeFullPath();
                var processDirectory = _fileSystem.Path.GetDirectoryName(exeFullPath);
                if (string.IsNullOrEmpty(processDirectory))
                {
                    return (new Exceptions.ProcessDirectoryIsNullOrEmptyException(), new List<string>());
                }

                var currentVersionDirInfo = _fileSystem.DirectoryInfo.FromDirectoryName(processDirectory);
                var appVersionsDir = _fileSystem.Directory.GetParent(processDirectory);
                if (appVersionsDir == null)
                {
                    return (new Exceptions.ApplicationVersionsDirectoryNotFoundException(), new List<string>());
                }

                var allAppVersionDirs = appVersionsDir.GetDirectories();

                var allAppVersionsToDelete = new List<(IDirectoryInfo, Version)>();

                foreach (var appVersionDirInfo in allAppVersionDirs)
                {
                    // The name check keeps the running folder safe even if its name parses lower,
                    // and requiring the executable inside skips unrelated folders whose names
                    // merely look like versions.
                    if (string.Compare(appVersionDirInfo.Name, currentVersionDirInfo.Name, StringComparison.OrdinalIgnoreCase) != 0
                        && Version.TryParse(appVersionDirInfo.Name, out var version)
                        && version < currentVersion
                        && _fileSystem.File.Exists(_fileSystem.Path.Combine(appVersionDirInfo.FullName, _appFileName)))
                    {
                        allAppVersionsToDelete.Add((appVersionDirInfo, version));
                    }
                }

                Exception lastDirectoryDeletionError = null;
                var deletedVersions = new List<string>();

                // Each folder is deleted in its own try, so one failure does not stop the rest.
                allAppVersionsToDelete.OrderByDescending(t => t.Item2)
                    .Skip(countOldVersionsToKeep)
                    .Iter(dirInfoAndVersion =>
                    {
                        try
                        {
                            dirInfoAndVersion.Item1.Delete(recursive: true);
                            deletedVersions.Add(dirInfoAndVersion.Item2.ToString());
                        }
                        catch (Exception ex)
                        {
                            // Only the last failure is returned, since earlier ones are
                            // overwritten; deletedVersions still lists every folder that was
                            // removed.
                            lastDirectoryDeletionError = ex;
                        }
                    });

                return (lastDirectoryDeletionError, deletedVersions);
            }
            catch (Exception ex)
            {
                // Failures while finding or listing folders end here with an empty list.
                return (ex, new List<string>());
            }
        }
    }
}
