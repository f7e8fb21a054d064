using Elvera.Bootstrapper.UI;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// The installer engine's factory creates the bootstrapper application that this attribute names.
[assembly: BootstrapperApplication(typeof(ElveraBA))]
