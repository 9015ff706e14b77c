/*
 * Describes a surface patch as one exterior curve chain plus any number of hole chains.
 * SetExteriorLoop replaces the exterior, and AddHoleLoop appends holes in call order.
 * ValidateConstruction accepts any state, and DispatchToDDHandler passes this object to the
 * handler under its concrete type.
 */
using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
{
  [Serializable]
  public class SurfacePatch : NullGeometry, ISurfacePatchConstruction
  {
    private ICurveChain mExteriorLoop;
    /// <summary>
    /// Stays null until the first AddHoleLoop, so for a patch without holes GetHoleLoopCount
    /// returns zero and HoleLoops yields nothing.
    /// </summary>
    private List<ICurveChain> mHoleLoops;

    //----------------------------------------------------------------------------
    //@Description Creates a default SurfacePatch
    //
    //----------------------------------------------------------------------------
    public SurfacePatch()
    {
    }

    public ICurveChain GetExteriorLoop()
    {
      return mExteriorLoop;
    }

    public bool SetExteriorLoop(ICurveChain exteriorLoop)
    {
      mExteriorLoop = exteriorLoop;
      
      return true;
    }

    public bool AddHoleLoop(ICurveChain holeLoop)
    {
      if (null == mHoleLoops)
        mHoleLoops = new List<ICurveChain>();

      mHoleLoops.Add(holeLoop);

      return true;
    }

    public int GetHoleLoopCount()
    {
      if (null != mHoleLoops)
        return mHoleLoops.Count;

      return 0;
    }

    public IEnumerable<ICurveChain> HoleLoops()
    {
      if (null != mHoleLoops)
      {
        foreach (ICurveChain holeLoop in mHoleLoops)
        {
          yield return holeLoop;
        }
      }
    }

    public bool ValidateConstruction()
    {
      return true;
    }

    public override void DispatchToDDHandler(AbstractDDHandler handler)
    {
      handler.DDHandle(this);
    }

  }
}
