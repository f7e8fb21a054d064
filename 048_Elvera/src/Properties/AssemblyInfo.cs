// The ActiveX container is built into the one library Elvera.dll; its version is the library's.
// ActiveXContainer.GetVersion reports it, and the add-in's task pane expects the container version
// that 047 records (AssemblyMetadata_ActiveXContainerVersion, ActiveXDataProvider).
[assembly: System.Reflection.AssemblyVersion(System.AssemblyVersionInformation.AssemblyMetadata_ActiveXContainerVersion)]
