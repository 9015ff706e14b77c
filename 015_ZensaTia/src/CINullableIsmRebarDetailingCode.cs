/*
 * Gives an optional IsmRebarDetailingCode a presence flag and guarded access through one Nullable
 * field. Construction without a value and Clear both leave it empty, setting Value fills it, and
 * reading Value while empty throws a System.Exception.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  /// <summary>
  /// ComVisible(false) keeps this class from being exposed to COM as its own type.
  /// </summary>
  [ComVisible (false)]
  public class CINullableIsmRebarDetailingCode : INullableIsmRebarDetailingCode
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode> mValue;

    public CINullableIsmRebarDetailingCode()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode>();
    }

    public CINullableIsmRebarDetailingCode(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode> Value)
    {
      mValue = Value;
    }

    public IsmRebarDetailingCode Value
    {
      get
      {
        if (mValue.HasValue)
        {
          return mValue.Value;
        }
        throw new System.Exception("Don't has value");
      }
      set
      {
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode>(value);
      }
    }

    public bool HasValue
    {
      get
      {
        return mValue.HasValue;
      }
    }

    public void Clear()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode>();
    }

  }
} // namespace ZensaTia
