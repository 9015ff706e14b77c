/*
 * Holds an IsmSurfaceMemberSystemKind that may be absent, stored in a single Nullable field. New
 * instances are empty unless given a filled Nullable; assigning Value fills the field, Clear
 * empties it, and an empty read of Value throws.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmSurfaceMemberSystemKind : INullableIsmSurfaceMemberSystemKind
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind> mValue;

    public CINullableIsmSurfaceMemberSystemKind()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind>();
    }

    public CINullableIsmSurfaceMemberSystemKind(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind> Value)
    {
      mValue = Value;
    }

    public IsmSurfaceMemberSystemKind Value
    {
      get
      {
        if (mValue.HasValue)
        {
          return mValue.Value;
        }
        // The exception is a plain System.Exception, so callers cannot catch it by a narrower
        // type.
        throw new System.Exception("Don't has value");
      }
      set
      {
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind>(value);
      }
    }

    /// <summary>
    /// Check this before reading Value to avoid the exception in the getter.
    /// </summary>
    public bool HasValue
    {
      get
      {
        return mValue.HasValue;
      }
    }

    public void Clear()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind>();
    }

  }
} // namespace ZensaTia
