/*
 * Wraps an optional IsmSurfaceMemberModifierUse in one Nullable field with a presence flag.
 * Setting Value fills the field, Clear or the parameterless constructor leave it empty, and the
 * Value getter throws unless HasValue is true.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmSurfaceMemberModifierUse : INullableIsmSurfaceMemberModifierUse
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse> mValue;

    public CINullableIsmSurfaceMemberModifierUse()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse>();
    }

    /// <summary>
    /// An empty Nullable argument gives the same state as the parameterless constructor.
    /// </summary>
    public CINullableIsmSurfaceMemberModifierUse(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse> Value)
    {
      mValue = Value;
    }

    public IsmSurfaceMemberModifierUse Value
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
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse>(value);
      }
    }

    public bool HasValue
    {
      get
      {
        return mValue.HasValue;
      }
    }

    /// <summary>
    /// After Clear, HasValue is false and reading Value throws until Value is set again.
    /// </summary>
    public void Clear()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse>();
    }

  }
} // namespace ZensaTia
