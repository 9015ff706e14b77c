/*
 * Removes and reapplies digital-rights protection on a DgnFile through native DgnPlatform calls.
 * UnprotectDgnFile takes the native file pointer and checks the writable-on-writable permission.
 * It then makes the file writeable and announces a rights change for a security save.
 * UpgradeDgnPassword runs that step and then ProtectDgnFile with the given version numbers.
 * Statuses are ints where 0 means success, and any nonzero status stops the sequence and is
 * returned.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;

using DgnPlatform = Bentley.DgnPlatform;
using DgnFile = Bentley.DgnPlatformNET.DgnFile;

namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  public static partial class IsmDigitalRights
    {
    // DgnPlatform.dll's digital-rights entry points, reached through the CAD host stand-in.
    private unsafe static bool mdlDgnFileObj_checkDigitalRightPermission (DgnPlatform.DgnFile* dgnFile, DgnPlatform.DgnFile.DigitalRight right)
      { return DgnPlatform.IsmDigitalRightsNatives.mdlDgnFileObj_checkDigitalRightPermission (dgnFile, right); }

    private unsafe static int  mdlDrm_makeWriteable (DgnPlatform.DgnFileBase* dgnFile)
      { return DgnPlatform.IsmDigitalRightsNatives.mdlDrm_makeWriteable (dgnFile); }

    private unsafe static void mdlDrm_notifyFileRightsAboutToChange (DgnPlatform.DgnFileBase* dgnFile, DgnPlatform.DgnSaveReasons saveReasons, double percentComplete)
      { DgnPlatform.IsmDigitalRightsNatives.mdlDrm_notifyFileRightsAboutToChange (dgnFile, saveReasons, percentComplete); }

    /// <summary>
    /// Returns 32768 with a debug assert when the permission is denied, makeWriteable's status when
    /// it is nonzero, and 0 otherwise; a null file throws ArgumentNullException.
    /// </summary>
    public unsafe static int UnprotectDgnFile (DgnFile dgnFile)
      {
      if (null == dgnFile)
        throw new ArgumentNullException ("dgnFile");

      IntPtr                  nativePtr = dgnFile.GetNative();
      DgnPlatform.DgnFile*    dgnFilePtr = (DgnPlatform.DgnFile*)nativePtr.ToPointer();

      bool writable = mdlDgnFileObj_checkDigitalRightPermission (dgnFilePtr, DgnPlatform.DgnFile.DigitalRight.WRITABLE_ON_WRITABLE_PERMISSION);
      if (!writable)
        {
        Debug.Assert (false);
        return 32768;
        }

      int status = mdlDrm_makeWriteable ((DgnPlatform.DgnFileBase*)dgnFilePtr);
      if (0 != status)
        return status;

      // The change notice is sent only after makeWriteable has returned 0, with 0.0 as the
      // progress value.
      mdlDrm_notifyFileRightsAboutToChange ((DgnPlatform.DgnFileBase*)dgnFilePtr, DgnPlatform.DgnSaveReasons.DGNSAVE_REASON_CHG_SECURITY, 0.0);

      return 0;
      }

    /// <summary>
    /// ProtectDgnFile runs only when unprotecting returned 0; any other status is passed straight
    /// back.
    /// </summary>
    public static int UpgradeDgnPassword (DgnFile dgnFile, int majorVersion, int minorVersion)
      {
      int status = UnprotectDgnFile (dgnFile);
      if (0 != status)
        return status;
            
      status = ProtectDgnFile (dgnFile, majorVersion, minorVersion);

      return status;
      }
    }
  }
