/*
 * Joist dictionary keyed by name, with a modified flag and optional callbacks supplied at
 * construction.
 */
using System.Collections.Generic;
namespace Bentley.Structural.PropertyCatalog.Client {
  public class CMSJoistDictionary : Dictionary<string, CMSJoist>, ISCTrackable {
    private bool _bModified = false;
    private bool _bLockEvent = false;
    /// <summary>
    /// TRACKING DELEGATE
    /// </summary>
    public delegate void OnBeforeRemove();
    public delegate void OnModified(int iOperation, string sID);
    private OnModified OnModifiedDelegate = null;
    private OnBeforeRemove OnBeforeRemoveDelegate = null;
    public CMSJoistDictionary() {

    }

    public CMSJoistDictionary(OnModified callback1, OnBeforeRemove callback2) {
      OnModifiedDelegate = callback1;
      OnBeforeRemoveDelegate = callback2;
    }

    public bool IsModified() {
      return _bModified;
    }

    public void SetModified(bool Modified) {
      // The callback fires with operation 3 and an empty ID only when the flag goes from true to
      // false, notifications aren't locked and a callback was given.
      if (!_bLockEvent && _bModified && !Modified && OnModifiedDelegate != null) {
        OnModifiedDelegate(3, "");
      }
      _bModified = Modified;
    }

    /// <summary>
    /// Locking suppresses only that callback; the flag itself still changes.
    /// </summary>
    public void LockAllNotification() {
      _bLockEvent = true;
    }

    public void UnLockAllNotification() {
      _bLockEvent = false;
    }
  }
}
