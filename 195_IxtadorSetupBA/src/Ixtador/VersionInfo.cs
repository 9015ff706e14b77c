/*
 * Compile-time string constants for product version and assembly metadata, several built from
 * others.
 */
namespace Ixtador
{
  public static class VersionInfo
  {
    public const string CopyrightYear = "2023";
    public const string VersionMarketing = "2023.1.2";
    public const string VersionMajor = "23";
    public const string VersionMinor = "1";
    public const string VersionRevision = "2";
    public const string VersionBuild = "11";
    public const string StrVersionNumber = "March 2023 Release";
    public const string AssemblyTitle = "GeoStudio 2023.1.2 Required File";
    public const string AssemblyDescription = "GeoStudio 2023.1.2 Required File";
    public const string AssemblyCompany = "Bentley Systems, Incorporated.";
    public const string AssemblyProduct = "GeoStudio 2023.1.2";
    public const string AssemblyCopyright = "Copyright © " + CopyrightYear + ". Bentley Systems, Incorporated.  All rights reserved.";
    public const string AssemblyVersion = VersionMajor + "." + VersionMinor + "." + VersionRevision + "." + VersionBuild;
    /// <summary>
    /// Same expression as AssemblyVersion, so both always match.
    /// </summary>
    public const string Win32FileVersion = VersionMajor + "." + VersionMinor + "." + VersionRevision + "." + VersionBuild;
    /// <summary>
    /// Holds the release text, not a dotted numeric version.
    /// </summary>
    public const string Win32ProductVersion = StrVersionNumber;
  }
}
