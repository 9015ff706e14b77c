using System;
using System.Threading;
using Bentley.DgnPlatformNET;

using DgnPlatform = Bentley.DgnPlatform;

namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  public static partial class IsmDigitalRights
    {
    /// <summary>
    /// Protects a new repository file for the current ISM schema version.
    /// </summary>
    public static int ProtectDgnFile (DgnFile dgnFile)
      {
      return ProtectDgnFile (dgnFile, IsmSchemaConstants.MajorVersion, IsmSchemaConstants.MinorVersion);
      }

    /// <summary>
    /// Applies the host's file protection (export and print allowed, no expiry) after the rights-change notice; the
    /// host refuses a read-only or already protected file. 0 on success.
    /// </summary>
    public unsafe static int ProtectDgnFile (DgnFile dgnFile, int majorVersion, int minorVersion)
      {
      if (null == dgnFile)
        throw new ArgumentNullException ("dgnFile");

      DgnPlatform.DgnFileBase* dgnFilePtr = (DgnPlatform.DgnFileBase*)dgnFile.GetNative ().ToPointer ();
      mdlDrm_notifyFileRightsAboutToChange (dgnFilePtr, DgnPlatform.DgnSaveReasons.DGNSAVE_REASON_CHG_SECURITY, 0.0);
      return DgnPlatform.DigitalRightsManager.Protect (dgnFilePtr, null, true, true, null);
      }

    /// <summary>
    /// Loads the file, retrying a sharing violation retryCount times retryDelay milliseconds apart; dgnFileStatus
    /// gets the load's status. A file opened for writing must grant the write permission, else 32768.
    /// </summary>
    public unsafe static int LoadDgnFile (DgnFile dgnFile, int retryCount, int retryDelay, ref DgnFileStatus dgnFileStatus)
      {
      if (null == dgnFile)
        throw new ArgumentNullException ("dgnFile");

      StatusInt openForWriteStatus = StatusInt.Error;
      for (int attempt = 0; ; attempt++)
        {
        dgnFileStatus = dgnFile.LoadDgnFile (out openForWriteStatus);
        if (DgnFileStatus.SharingViolation != dgnFileStatus || attempt >= retryCount)
          break;
        Thread.Sleep (retryDelay);
        }
      if (DgnFileStatus.Success != dgnFileStatus)
        return (int)StatusInt.Error;

      if (!dgnFile.IsReadOnly)
        {
        DgnPlatform.DgnFile* dgnFilePtr = (DgnPlatform.DgnFile*)dgnFile.GetNative ().ToPointer ();
        if (!mdlDgnFileObj_checkDigitalRightPermission (dgnFilePtr, DgnPlatform.DgnFile.DigitalRight.WRITABLE_ON_WRITABLE_PERMISSION))
          return 32768;
        }
      return (int)openForWriteStatus;
      }
    }
  }
