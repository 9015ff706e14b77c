/*
 * Wraps an optional IsmPlacementSurface behind the INullableIsmPlacementSurface interface using
 * one Nullable field. The instance starts empty unless a filled Nullable is passed in, assigning
 * Value fills it, Clear empties it again, and reading Value while empty throws.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmPlacementSurface : INullableIsmPlacementSurface
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface> mValue;

    public CINullableIsmPlacementSurface()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface>();
    }

    /// <summary>
    /// A Nullable with no value yields the same empty state as the parameterless constructor.
    /// </summary>
    public CINullableIsmPlacementSurface(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface> Value)
    {
      mValue = Value;
    }

    public IsmPlacementSurface Value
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
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface>(value);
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
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface>();
    }

  }
} // namespace ZensaTia
