/*
 * Represents an optional IsmSurfaceMemberUse through one Nullable field that every member reads or
 * replaces. The parameterless constructor and Clear leave it empty, and reading Value throws until
 * a value has been assigned or passed to the other constructor.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmSurfaceMemberUse : INullableIsmSurfaceMemberUse
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse> mValue;

    public CINullableIsmSurfaceMemberUse()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse>();
    }

    public CINullableIsmSurfaceMemberUse(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse> Value)
    {
      mValue = Value;
    }

    public IsmSurfaceMemberUse Value
    {
      get
      {
        if (mValue.HasValue)
        {
          return mValue.Value;
        }
        throw new System.Exception("Don't has value");
      }
      // Every assignment makes HasValue true, even for default(IsmSurfaceMemberUse).
      set
      {
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse>(value);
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
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse>();
    }

  }
} // namespace ZensaTia
