/*
 * Exposes the ISM library's static entry point as a COM-creatable instance class. The version
 * properties, installation check and background startup forward directly to the library's static
 * members, while GetIsmApi wraps the returned API object in CIIsmApi so COM callers receive this
 * namespace's IIsmApi.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  /// <summary>
  /// The fixed Guid and ProgId let COM clients create this class by identifier, and AutoDual
  /// generates a class interface for both early and late binding.
  /// </summary>
  [Guid ("648C1F2E-2A09-4123-91C7-950D75381424")]
  [ProgId ("IsmEntryPoint")]
  [ClassInterface (ClassInterfaceType.AutoDual)]
  public class IsmEntryPoint
  {
    public int ApiMajorVersion
      {
        get
        {
          return global::Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.ApiMajorVersion;
        }
      }
    public int ApiMinorVersion
      {
        get
        {
          return global::Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.ApiMinorVersion;
        }
      }
    public bool IsIsmInstalled()
    {
      return Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.IsIsmInstalled();
    }
    public void CheckIsmInstallation()
    {
      Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.CheckIsmInstallation();
    }
    public IIsmApi GetIsmApi()
    {
      Bentley.Structural.Ism.Api_5_0.IIsmApi API_ret = Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.GetIsmApi();
      // A null result from the library comes back as null without wrapping, so callers must check
      // it before use.
      if (null == API_ret)
        return null;
      return new CIIsmApi(API_ret);
    }
    public void BackgroundStartup(global::System.String applicationName)
    {
      Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.BackgroundStartup(applicationName);
    }
  }
} // namespace ZensaTia
