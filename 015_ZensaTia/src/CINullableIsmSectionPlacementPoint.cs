/*
 * Wraps an optional IsmSectionPlacementPoint in one Nullable field that the constructors, Value,
 * HasValue and Clear all work on. Assigning Value fills it, Clear empties it, and reading Value
 * before any value is present throws a System.Exception.
 */
using System;
using System.Runtime.InteropServices;


namespace ZensaTia
{
  [ComVisible (false)]
  public class CINullableIsmSectionPlacementPoint : INullableIsmSectionPlacementPoint
  {
    private global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint> mValue;

    public CINullableIsmSectionPlacementPoint()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint>();
    }

    public CINullableIsmSectionPlacementPoint(global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint> Value)
    {
      mValue = Value;
    }

    public IsmSectionPlacementPoint Value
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
        mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint>(value);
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
    /// Clear restores the same empty state the parameterless constructor creates, so a cleared
    /// instance reads like a new one.
    /// </summary>
    public void Clear()
    {
      mValue = new global::System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint>();
    }

  }
} // namespace ZensaTia
