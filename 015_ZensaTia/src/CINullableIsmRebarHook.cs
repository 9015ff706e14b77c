/*
 * Keeps an IsmRebarHook that may be unset in one Nullable field. New instances are empty unless
 * given a filled Nullable; assigning Value fills the field, Clear empties it, and HasValue tells
 * callers whether reading Value will succeed.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmRebarHook : INullableIsmRebarHook
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook> mValue;

    public CINullableIsmRebarHook()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook>();
    }

    public CINullableIsmRebarHook(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook> Value)
    {
      mValue = Value;
    }

    public IsmRebarHook Value
    {
      get
      {
        if (mValue.HasValue)
        {
          return mValue.Value;
        }
        // Reading while empty raises a general System.Exception instead of returning a default.
        throw new System.Exception("Don't has value");
      }
      set
      {
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook>(value);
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
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarHook>();
    }

  }
} // namespace ZensaTia
