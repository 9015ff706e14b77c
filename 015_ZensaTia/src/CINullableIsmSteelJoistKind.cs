/*
 * Represents an IsmSteelJoistKind that may be unset, using one Nullable field. The parameterless
 * constructor and Clear leave it empty, assigning Value fills it, and the Value getter throws a
 * System.Exception when nothing is stored.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmSteelJoistKind : INullableIsmSteelJoistKind
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind> mValue;

    public CINullableIsmSteelJoistKind()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind>();
    }

    public CINullableIsmSteelJoistKind(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind> Value)
    {
      mValue = Value;
    }

    public IsmSteelJoistKind Value
    {
      get
      {
        if (mValue.HasValue)
        {
          return mValue.Value;
        }
        throw new System.Exception("Don't has value");
      }
      // Any assigned value, including default(IsmSteelJoistKind), counts as present afterwards.
      set
      {
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind>(value);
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
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind>();
    }

  }
} // namespace ZensaTia
