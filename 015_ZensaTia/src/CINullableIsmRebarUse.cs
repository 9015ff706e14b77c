/*
 * Holds an optional IsmRebarUse in one Nullable field with guarded access. Instances start empty
 * unless built from a filled Nullable, Clear resets them, and reading Value throws while HasValue
 * is false.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmRebarUse : INullableIsmRebarUse
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarUse> mValue;

    public CINullableIsmRebarUse()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarUse>();
    }

    public CINullableIsmRebarUse(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarUse> Value)
    {
      mValue = Value;
    }

    public IsmRebarUse Value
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
        // Once set, the field only becomes empty again through Clear.
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarUse>(value);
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
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarUse>();
    }

  }
} // namespace ZensaTia
