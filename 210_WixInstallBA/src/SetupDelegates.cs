using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WixInstallBA
{
    // The notifications of the model, the features and the layout settings, written from their callers.
    public delegate void FeatureStateChanged(object sender, EventArgs e);
    public delegate void InstallStateChanged(object sender, EventArgs e);
    public delegate void LaunchActionChanged(object sender, LaunchAction newPlannedAction);
    public delegate void BeforePlanComplete(object sender, Result result);
    public delegate void BundlePropertyChanged(object sender, string propertyName, string propertyValue);
    public delegate void LayoutSettingsSaveEvent(object sender, EventArgs e);
    public delegate void ResolveSourceFailedNeedProxyAuthentication(object sender, EventArgs e);

    /// <summary>The state of the setup, and of each feature's install.</summary>
    public enum InstallState
    {
        Initializing,
        DetectedAbsent,
        DetectedPresent,
        DetectedNewer,
        Ready,
        Applying,
        Applied,
        ApplyCompleteWithError,
        Failed,
        CachingFailed,
        DownloadFailed
    }

    /// <summary>What a feature's package is, from its package type in the bundle's data.</summary>
    public enum FeaturePackageType
    {
        Unknown,
        MsiFeature,
        Msi,
        Msp,
        Exe
    }

    /// <summary>The build type a related bundle registers (BeBuildType).</summary>
    public enum BentleyBuildType
    {
        UNKNOWN,
        BETA,
        RELEASE
    }

    /// <summary>Access rights of RegOpenKeyEx (KEY_READ and the WOW64 view flags).</summary>
    [Flags]
    public enum REGOPTIONS
    {
        KEY_WOW64_64KEY = 0x0100,
        KEY_WOW64_32KEY = 0x0200,
        Read = 0x20019
    }

    /// <summary>The registry view a key is opened in.</summary>
    public enum RegistryViewX
    {
        NONE,
        X64,
        X86
    }
}

namespace WixInstallBA.Proxy
{
    /// <summary>How a feature's package reaches the machine: copied from the layout, or downloaded (and retried).</summary>
    public enum DownloadState
    {
        Copying,
        Downloading,
        Retry,
        Failed
    }
}
