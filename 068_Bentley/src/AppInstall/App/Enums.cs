namespace Bentley.AppInstall.App {
    // package type
    internal enum PackageType
    {
        /// <summary>
        /// Unknown is the default value of an unset PackageType.
        /// </summary>
        Unknown,
        Msi,
        Msp,
        Exe
    }

    // product relation with the existing product in thsi machine
    internal enum ProductRelation
    {
        None,
        SameVersion,
        LowerVersion,
        HigherVersion
    }

    // product install mode
    internal enum ProductInstallMode
    {
        Install,
        Reinstall,
        Skip,
        Repair,
        Modify,
        Uninstall
    }
}

namespace Bentley.InstllFramework.Common {
    public enum LogLevel
    {
        /// <summary>
        /// Info is listed first, so it is the default LogLevel.
        /// </summary>
        Info,
        Warn,
        Error,
        Debug
    }
}
