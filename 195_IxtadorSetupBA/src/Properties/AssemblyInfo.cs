using System.Reflection;
using Ixtador;
using Ixtador.Setup.BA;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// The bootstrapper core creates the application named here. Model.Version reads the file version.
[assembly: BootstrapperApplication(typeof(IxtadorBA))]
[assembly: AssemblyTitle(VersionInfo.AssemblyTitle)]
[assembly: AssemblyProduct(VersionInfo.AssemblyProduct)]
[assembly: AssemblyCopyright(VersionInfo.AssemblyCopyright)]
[assembly: AssemblyVersion(VersionInfo.AssemblyVersion)]
[assembly: AssemblyFileVersion(VersionInfo.Win32FileVersion)]
[assembly: AssemblyInformationalVersion(VersionInfo.Win32ProductVersion)]
