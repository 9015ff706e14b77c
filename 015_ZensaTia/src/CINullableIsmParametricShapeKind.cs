/*
 * Holds an optional IsmParametricShapeKind in a single Nullable field that every member reads or
 * replaces. The parameterless constructor and Clear leave it empty, the Value setter always fills
 * it, and HasValue reports which state it is in, so callers should test HasValue before reading
 * Value.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmParametricShapeKind : INullableIsmParametricShapeKind
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind> mValue;

    public CINullableIsmParametricShapeKind()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind>();
    }

    public CINullableIsmParametricShapeKind(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind> Value)
    {
      mValue = Value;
    }

    public IsmParametricShapeKind Value
    {
      get
      {
        if (mValue.HasValue)
        {
          return mValue.Value;
        }
        // An empty read raises a plain System.Exception rather than returning a default enum
        // value.
        throw new System.Exception("Don't has value");
      }
      set
      {
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind>(value);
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
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind>();
    }

  }
} // namespace ZensaTia
