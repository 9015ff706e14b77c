/*
 * Keeps an optional IsmSurfaceMemberBendingBehavior in one Nullable field shared by all members.
 * The constructors and Clear decide whether it starts or returns to empty, the Value setter always
 * fills it, and reading Value while empty throws.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  /// <summary>
  /// ComVisible(false) keeps this class from being exposed to COM as its own type.
  /// </summary>
  [ComVisible (false)]
  public class CINullableIsmSurfaceMemberBendingBehavior : INullableIsmSurfaceMemberBendingBehavior
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior> mValue;

    public CINullableIsmSurfaceMemberBendingBehavior()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior>();
    }

    public CINullableIsmSurfaceMemberBendingBehavior(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior> Value)
    {
      mValue = Value;
    }

    public IsmSurfaceMemberBendingBehavior Value
    {
      get
      {
        if (mValue.HasValue)
        {
          return mValue.Value;
        }
        // Throws a general System.Exception rather than returning a default value when empty.
        throw new System.Exception("Don't has value");
      }
      set
      {
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior>(value);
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
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior>();
    }

  }
} // namespace ZensaTia
