/*
 * Stores an IsmSteelDeckKind that may be absent, in a single Nullable field. The constructors and
 * Clear set its state, the Value setter always fills it, and HasValue must be true for the Value
 * getter to succeed.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmSteelDeckKind : INullableIsmSteelDeckKind
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind> mValue;

    public CINullableIsmSteelDeckKind()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind>();
    }

    public CINullableIsmSteelDeckKind(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind> Value)
    {
      mValue = Value;
    }

    public IsmSteelDeckKind Value
    {
      get
      {
        if (mValue.HasValue)
        {
          return mValue.Value;
        }
        // Empty reads throw a plain System.Exception; HasValue lets callers avoid this path.
        throw new System.Exception("Don't has value");
      }
      set
      {
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind>(value);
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
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind>();
    }

  }
} // namespace ZensaTia
