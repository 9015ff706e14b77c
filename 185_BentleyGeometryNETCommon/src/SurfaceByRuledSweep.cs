/*
 * Collects sweepable sections in the order they are added, for a surface ruled between them. The
 * list is created by the first AddSection, so the count reports zero and the enumeration yields
 * nothing before then. ValidateConstruction accepts any state, and DispatchToDDHandler hands this
 * object to the handler under its concrete type.
 */
using System;
using System.Collections.Generic;


namespace Bentley.GeometryNET.Common
{
  [Serializable]
  public class SurfaceByRuledSweep : NullGeometry, ISurfaceByRuledSweepConstruction
  {
    private List<ISweepable> mSection;

    //----------------------------------------------------------------------------
    //@Description Creates a default SurfaceByRuledSweep
    //
    //----------------------------------------------------------------------------
    public SurfaceByRuledSweep()
    {
    }

    public bool AddSection(ISweepable Section)
    {
      if (null == mSection)
        mSection = new List<ISweepable> ();

      mSection.Add(Section);

      return true;
    }

    public int GetSectionCount()
    {
      if (null != mSection)
        return mSection.Count;

      return 0;
    }

    public IEnumerable<ISweepable> Sections()
    {
      if (null != mSection)
      {
        foreach (ISweepable section in mSection)
        {
          yield return section;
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
