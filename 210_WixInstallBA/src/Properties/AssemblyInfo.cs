using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// The bootstrapper core creates the application named here.
[assembly: BootstrapperApplication(typeof(WixInstallBA.WixInstallBA))]
