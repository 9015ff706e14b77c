/*
 * Wraps a standards-check error from the ISM 5.0 API, forwarding its three text properties
 * unchanged. The object the error refers to is wrapped in a new CIIsmObject on each read, or
 * returned as null when there is none. GetInterface and GetOriginalObject both return the held API
 * object.
 */
using System.Runtime.InteropServices;
using Bentley.Structural.Ism;

namespace ZensaTia
{
#pragma warning disable 1591
  [ComVisible(false)]
  public class CIIsmStandardsError : ITypeCast, IIsmStandardsError
  {
    #region "private data member"

    /// <summary>
    /// Assigned only by the constructor, which makes no null check.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmStandardsError mIIsmStandardsError;
    #endregion

    #region "constructors"

    public CIIsmStandardsError(Bentley.Structural.Ism.Api_5_0.IIsmStandardsError IIsmStandardsError)
    {
      this.mIIsmStandardsError = IIsmStandardsError;
    }

    #endregion

    #region "public methods"

    IIsmObject IIsmStandardsError.ErrorObject { get { return mIIsmStandardsError.ErrorObject == null ? null : new CIIsmObject(mIIsmStandardsError.ErrorObject); } }
    public string ErrorName { get { return mIIsmStandardsError.ErrorName; } }
    public string ErrorDetails { get { return mIIsmStandardsError.ErrorDetails; } }
    public string Summary { get { return mIIsmStandardsError.Summary; } }
    [ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmStandardsError GetInterface() { return this.mIIsmStandardsError; }
    #endregion

    #region "ITypeCast"

    [ComVisible(false)]
    public object GetOriginalObject() { return this.mIIsmStandardsError; }
    #endregion

  }
}

#pragma warning restore 1591
