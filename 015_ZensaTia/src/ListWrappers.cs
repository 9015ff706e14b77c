using System;
using System.Collections.Generic;
using WellaNor;

namespace ZensaTia
{
    // The list wrappers that the wrapper classes create and that no file holds: each keeps the
    // API's list and wraps an item in its own wrapper class, as CIList_IIsmTimber_ does.
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCartesianGridLine_ : IList_IIsmCartesianGridLine_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine> mAnyIListItem;

    public CIList_IIsmCartesianGridLine_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine>();
    }

    public CIList_IIsmCartesianGridLine_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCartesianGridLine this[int Index]
    {
      get
      {
        return new CIIsmCartesianGridLine(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCartesianGridLine Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCartesianGridLine Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCartesianGridLine Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCartesianGridLine Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCartesianGridLine Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCircleParallelRebar_ : IList_IIsmCircleParallelRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar> mAnyIListItem;

    public CIList_IIsmCircleParallelRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar>();
    }

    public CIList_IIsmCircleParallelRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCircleParallelRebar this[int Index]
    {
      get
      {
        return new CIIsmCircleParallelRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCircleParallelRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCircleParallelRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCircleParallelRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCircleParallelRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCircleParallelRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCircleTieRebar_ : IList_IIsmCircleTieRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar> mAnyIListItem;

    public CIList_IIsmCircleTieRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar>();
    }

    public CIList_IIsmCircleTieRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCircleTieRebar this[int Index]
    {
      get
      {
        return new CIIsmCircleTieRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCircleTieRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCircleTieRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCircleTieRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCircleTieRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCircleTieRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCircularGridLine_ : IList_IIsmCircularGridLine_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine> mAnyIListItem;

    public CIList_IIsmCircularGridLine_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine>();
    }

    public CIList_IIsmCircularGridLine_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCircularGridLine this[int Index]
    {
      get
      {
        return new CIIsmCircularGridLine(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCircularGridLine Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCircularGridLine Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCircularGridLine Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCircularGridLine Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCircularGridLine Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCompositeDeck_ : IList_IIsmCompositeDeck_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck> mAnyIListItem;

    public CIList_IIsmCompositeDeck_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck>();
    }

    public CIList_IIsmCompositeDeck_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCompositeDeck this[int Index]
    {
      get
      {
        return new CIIsmCompositeDeck(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCompositeDeck Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCompositeDeck Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCompositeDeck Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCompositeDeck Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCompositeDeck Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmConcentratedSurfaceRebar_ : IList_IIsmConcentratedSurfaceRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar> mAnyIListItem;

    public CIList_IIsmConcentratedSurfaceRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar>();
    }

    public CIList_IIsmConcentratedSurfaceRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmConcentratedSurfaceRebar this[int Index]
    {
      get
      {
        return new CIIsmConcentratedSurfaceRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmConcentratedSurfaceRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmConcentratedSurfaceRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmConcentratedSurfaceRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmConcentratedSurfaceRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmConcentratedSurfaceRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmConcrete_ : IList_IIsmConcrete_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmConcrete> mAnyIListItem;

    public CIList_IIsmConcrete_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmConcrete>();
    }

    public CIList_IIsmConcrete_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmConcrete> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmConcrete> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmConcrete this[int Index]
    {
      get
      {
        return new CIIsmConcrete(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmConcrete Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmConcrete Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmConcrete Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmConcrete Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmConcrete Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCurveForceMemberLoad_ : IList_IIsmCurveForceMemberLoad_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad> mAnyIListItem;

    public CIList_IIsmCurveForceMemberLoad_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad>();
    }

    public CIList_IIsmCurveForceMemberLoad_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCurveForceMemberLoad this[int Index]
    {
      get
      {
        return new CIIsmCurveForceMemberLoad(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCurveForceMemberLoad Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCurveForceMemberLoad Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCurveForceMemberLoad Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCurveForceMemberLoad Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCurveForceMemberLoad Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCurveMember_ : IList_IIsmCurveMember_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveMember> mAnyIListItem;

    public CIList_IIsmCurveMember_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCurveMember>();
    }

    public CIList_IIsmCurveMember_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveMember> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveMember> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCurveMember this[int Index]
    {
      get
      {
        return new CIIsmCurveMember(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCurveMember Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCurveMember Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCurveMember Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCurveMember Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCurveMember Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCurveSupport_ : IList_IIsmCurveSupport_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport> mAnyIListItem;

    public CIList_IIsmCurveSupport_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport>();
    }

    public CIList_IIsmCurveSupport_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCurveSupport this[int Index]
    {
      get
      {
        return new CIIsmCurveSupport(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCurveSupport Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCurveSupport Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCurveSupport Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCurveSupport Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCurveSupport Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCustomData_ : IList_IIsmCustomData_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomData> mAnyIListItem;

    public CIList_IIsmCustomData_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCustomData>();
    }

    public CIList_IIsmCustomData_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomData> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomData> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCustomData this[int Index]
    {
      get
      {
        return new CIIsmCustomData(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCustomData Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCustomData Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCustomData Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCustomData Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCustomData Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCustomGrid_ : IList_IIsmCustomGrid_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid> mAnyIListItem;

    public CIList_IIsmCustomGrid_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid>();
    }

    public CIList_IIsmCustomGrid_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCustomGrid this[int Index]
    {
      get
      {
        return new CIIsmCustomGrid(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCustomGrid Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCustomGrid Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCustomGrid Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCustomGrid Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCustomGrid Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCustomGridLine_ : IList_IIsmCustomGridLine_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine> mAnyIListItem;

    public CIList_IIsmCustomGridLine_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine>();
    }

    public CIList_IIsmCustomGridLine_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCustomGridLine this[int Index]
    {
      get
      {
        return new CIIsmCustomGridLine(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCustomGridLine Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCustomGridLine Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCustomGridLine Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCustomGridLine Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCustomGridLine Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCustomParallelRebar_ : IList_IIsmCustomParallelRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar> mAnyIListItem;

    public CIList_IIsmCustomParallelRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar>();
    }

    public CIList_IIsmCustomParallelRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCustomParallelRebar this[int Index]
    {
      get
      {
        return new CIIsmCustomParallelRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCustomParallelRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCustomParallelRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCustomParallelRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCustomParallelRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCustomParallelRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmCustomPerpendicularRebar_ : IList_IIsmCustomPerpendicularRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar> mAnyIListItem;

    public CIList_IIsmCustomPerpendicularRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar>();
    }

    public CIList_IIsmCustomPerpendicularRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmCustomPerpendicularRebar this[int Index]
    {
      get
      {
        return new CIIsmCustomPerpendicularRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmCustomPerpendicularRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmCustomPerpendicularRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmCustomPerpendicularRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmCustomPerpendicularRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmCustomPerpendicularRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmLoadCase_ : IList_IIsmLoadCase_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLoadCase> mAnyIListItem;

    public CIList_IIsmLoadCase_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmLoadCase>();
    }

    public CIList_IIsmLoadCase_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLoadCase> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLoadCase> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmLoadCase this[int Index]
    {
      get
      {
        return new CIIsmLoadCase(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmLoadCase Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmLoadCase Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmLoadCase Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmLoadCase Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmLoadCase Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmMasonry_ : IList_IIsmMasonry_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMasonry> mAnyIListItem;

    public CIList_IIsmMasonry_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmMasonry>();
    }

    public CIList_IIsmMasonry_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMasonry> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMasonry> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmMasonry this[int Index]
    {
      get
      {
        return new CIIsmMasonry(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmMasonry Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmMasonry Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmMasonry Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmMasonry Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmMasonry Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmMember_ : IList_IIsmMember_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMember> mAnyIListItem;

    public CIList_IIsmMember_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmMember>();
    }

    public CIList_IIsmMember_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMember> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMember> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmMember this[int Index]
    {
      get
      {
        return new CIIsmMember(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmMember Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmMember Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmMember Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmMember Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmMember Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmMemberLoad_ : IList_IIsmMemberLoad_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad> mAnyIListItem;

    public CIList_IIsmMemberLoad_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad>();
    }

    public CIList_IIsmMemberLoad_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmMemberLoad this[int Index]
    {
      get
      {
        return new CIIsmMemberLoad(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmMemberLoad Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmMemberLoad Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmMemberLoad Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmMemberLoad Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmMemberLoad Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmNode_ : IList_IIsmNode_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmNode> mAnyIListItem;

    public CIList_IIsmNode_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmNode>();
    }

    public CIList_IIsmNode_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmNode> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmNode> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmNode this[int Index]
    {
      get
      {
        return new CIIsmNode(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmNode Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmNode Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmNode Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmNode Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmNode Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmObject_ : IList_IIsmObject_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmObject> mAnyIListItem;

    public CIList_IIsmObject_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmObject>();
    }

    public CIList_IIsmObject_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmObject> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmObject> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmObject this[int Index]
    {
      get
      {
        return new CIIsmObject(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmObject Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmObject Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmObject Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmObject Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmObject Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmOpenUTieRebar_ : IList_IIsmOpenUTieRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar> mAnyIListItem;

    public CIList_IIsmOpenUTieRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar>();
    }

    public CIList_IIsmOpenUTieRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmOpenUTieRebar this[int Index]
    {
      get
      {
        return new CIIsmOpenUTieRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmOpenUTieRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmOpenUTieRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmOpenUTieRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmOpenUTieRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmOpenUTieRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmOtherMaterial_ : IList_IIsmOtherMaterial_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial> mAnyIListItem;

    public CIList_IIsmOtherMaterial_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial>();
    }

    public CIList_IIsmOtherMaterial_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmOtherMaterial this[int Index]
    {
      get
      {
        return new CIIsmOtherMaterial(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmOtherMaterial Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmOtherMaterial Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmOtherMaterial Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmOtherMaterial Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmOtherMaterial Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmParallelChordSteelJoist_ : IList_IIsmParallelChordSteelJoist_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist> mAnyIListItem;

    public CIList_IIsmParallelChordSteelJoist_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist>();
    }

    public CIList_IIsmParallelChordSteelJoist_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmParallelChordSteelJoist this[int Index]
    {
      get
      {
        return new CIIsmParallelChordSteelJoist(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmParallelChordSteelJoist Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmParallelChordSteelJoist Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmParallelChordSteelJoist Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmParallelChordSteelJoist Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmParallelChordSteelJoist Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmParametricSection_ : IList_IIsmParametricSection_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmParametricSection> mAnyIListItem;

    public CIList_IIsmParametricSection_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmParametricSection>();
    }

    public CIList_IIsmParametricSection_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmParametricSection> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmParametricSection> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmParametricSection this[int Index]
    {
      get
      {
        return new CIIsmParametricSection(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmParametricSection Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmParametricSection Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmParametricSection Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmParametricSection Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmParametricSection Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmPoint2D_ : IList_IIsmPoint2D_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPoint2D> mAnyIListItem;

    public CIList_IIsmPoint2D_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmPoint2D>();
    }

    public CIList_IIsmPoint2D_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPoint2D> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPoint2D> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmPoint2D this[int Index]
    {
      get
      {
        return new CIIsmPoint2D(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmPoint2D Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmPoint2D Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmPoint2D Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmPoint2D Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmPoint2D Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmPoint3D_ : IList_IIsmPoint3D_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPoint3D> mAnyIListItem;

    public CIList_IIsmPoint3D_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmPoint3D>();
    }

    public CIList_IIsmPoint3D_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPoint3D> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPoint3D> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmPoint3D this[int Index]
    {
      get
      {
        return new CIIsmPoint3D(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmPoint3D Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmPoint3D Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmPoint3D Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmPoint3D Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmPoint3D Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmPointForceMemberLoad_ : IList_IIsmPointForceMemberLoad_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad> mAnyIListItem;

    public CIList_IIsmPointForceMemberLoad_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad>();
    }

    public CIList_IIsmPointForceMemberLoad_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmPointForceMemberLoad this[int Index]
    {
      get
      {
        return new CIIsmPointForceMemberLoad(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmPointForceMemberLoad Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmPointForceMemberLoad Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmPointForceMemberLoad Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmPointForceMemberLoad Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmPointForceMemberLoad Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmPointReaction_ : IList_IIsmPointReaction_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointReaction> mAnyIListItem;

    public CIList_IIsmPointReaction_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmPointReaction>();
    }

    public CIList_IIsmPointReaction_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointReaction> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointReaction> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmPointReaction this[int Index]
    {
      get
      {
        return new CIIsmPointReaction(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmPointReaction Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmPointReaction Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmPointReaction Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmPointReaction Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmPointReaction Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmPointSupport_ : IList_IIsmPointSupport_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointSupport> mAnyIListItem;

    public CIList_IIsmPointSupport_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmPointSupport>();
    }

    public CIList_IIsmPointSupport_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointSupport> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPointSupport> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmPointSupport this[int Index]
    {
      get
      {
        return new CIIsmPointSupport(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmPointSupport Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmPointSupport Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmPointSupport Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmPointSupport Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmPointSupport Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmPropertyInfo_ : IList_IIsmPropertyInfo_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo> mAnyIListItem;

    public CIList_IIsmPropertyInfo_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo>();
    }

    public CIList_IIsmPropertyInfo_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmPropertyInfo this[int Index]
    {
      get
      {
        return new CIIsmPropertyInfo(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmPropertyInfo Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmPropertyInfo Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmPropertyInfo Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmPropertyInfo Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmPropertyInfo Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmProxy_ : IList_IIsmProxy_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmProxy> mAnyIListItem;

    public CIList_IIsmProxy_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmProxy>();
    }

    public CIList_IIsmProxy_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmProxy> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmProxy> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmProxy this[int Index]
    {
      get
      {
        return new CIIsmProxy(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmProxy Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmProxy Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmProxy Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmProxy Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmProxy Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmRadialGrid_ : IList_IIsmRadialGrid_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid> mAnyIListItem;

    public CIList_IIsmRadialGrid_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid>();
    }

    public CIList_IIsmRadialGrid_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmRadialGrid this[int Index]
    {
      get
      {
        return new CIIsmRadialGrid(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmRadialGrid Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmRadialGrid Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmRadialGrid Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmRadialGrid Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmRadialGrid Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmRadialGridLine_ : IList_IIsmRadialGridLine_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine> mAnyIListItem;

    public CIList_IIsmRadialGridLine_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine>();
    }

    public CIList_IIsmRadialGridLine_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmRadialGridLine this[int Index]
    {
      get
      {
        return new CIIsmRadialGridLine(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmRadialGridLine Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmRadialGridLine Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmRadialGridLine Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmRadialGridLine Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmRadialGridLine Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmReaction_ : IList_IIsmReaction_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmReaction> mAnyIListItem;

    public CIList_IIsmReaction_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmReaction>();
    }

    public CIList_IIsmReaction_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmReaction> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmReaction> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmReaction this[int Index]
    {
      get
      {
        return new CIIsmReaction(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmReaction Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmReaction Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmReaction Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmReaction Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmReaction Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmRebar_ : IList_IIsmRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRebar> mAnyIListItem;

    public CIList_IIsmRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmRebar>();
    }

    public CIList_IIsmRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmRebar this[int Index]
    {
      get
      {
        return new CIIsmRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmRebarCage_ : IList_IIsmRebarCage_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRebarCage> mAnyIListItem;

    public CIList_IIsmRebarCage_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmRebarCage>();
    }

    public CIList_IIsmRebarCage_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRebarCage> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRebarCage> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmRebarCage this[int Index]
    {
      get
      {
        return new CIIsmRebarCage(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmRebarCage Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmRebarCage Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmRebarCage Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmRebarCage Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmRebarCage Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmRebarMaterial_ : IList_IIsmRebarMaterial_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial> mAnyIListItem;

    public CIList_IIsmRebarMaterial_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial>();
    }

    public CIList_IIsmRebarMaterial_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmRebarMaterial this[int Index]
    {
      get
      {
        return new CIIsmRebarMaterial(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmRebarMaterial Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmRebarMaterial Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmRebarMaterial Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmRebarMaterial Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmRebarMaterial Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmRectangleParallelRebar_ : IList_IIsmRectangleParallelRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar> mAnyIListItem;

    public CIList_IIsmRectangleParallelRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar>();
    }

    public CIList_IIsmRectangleParallelRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmRectangleParallelRebar this[int Index]
    {
      get
      {
        return new CIIsmRectangleParallelRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmRectangleParallelRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmRectangleParallelRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmRectangleParallelRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmRectangleParallelRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmRectangleParallelRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmRectangleTieRebar_ : IList_IIsmRectangleTieRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar> mAnyIListItem;

    public CIList_IIsmRectangleTieRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar>();
    }

    public CIList_IIsmRectangleTieRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmRectangleTieRebar this[int Index]
    {
      get
      {
        return new CIIsmRectangleTieRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmRectangleTieRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmRectangleTieRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmRectangleTieRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmRectangleTieRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmRectangleTieRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmShearStudZone_ : IList_IIsmShearStudZone_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone> mAnyIListItem;

    public CIList_IIsmShearStudZone_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone>();
    }

    public CIList_IIsmShearStudZone_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmShearStudZone this[int Index]
    {
      get
      {
        return new CIIsmShearStudZone(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmShearStudZone Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmShearStudZone Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmShearStudZone Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmShearStudZone Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmShearStudZone Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSineWaveSteelDeck_ : IList_IIsmSineWaveSteelDeck_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck> mAnyIListItem;

    public CIList_IIsmSineWaveSteelDeck_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck>();
    }

    public CIList_IIsmSineWaveSteelDeck_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSineWaveSteelDeck this[int Index]
    {
      get
      {
        return new CIIsmSineWaveSteelDeck(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSineWaveSteelDeck Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSineWaveSteelDeck Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSineWaveSteelDeck Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSineWaveSteelDeck Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSineWaveSteelDeck Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSingleRebar_ : IList_IIsmSingleRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar> mAnyIListItem;

    public CIList_IIsmSingleRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar>();
    }

    public CIList_IIsmSingleRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSingleRebar this[int Index]
    {
      get
      {
        return new CIIsmSingleRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSingleRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSingleRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSingleRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSingleRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSingleRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSjiParallelChordJoistGirder_ : IList_IIsmSjiParallelChordJoistGirder_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder> mAnyIListItem;

    public CIList_IIsmSjiParallelChordJoistGirder_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder>();
    }

    public CIList_IIsmSjiParallelChordJoistGirder_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSjiParallelChordJoistGirder> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSjiParallelChordJoistGirder this[int Index]
    {
      get
      {
        return new CIIsmSjiParallelChordJoistGirder(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSjiParallelChordJoistGirder Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSjiParallelChordJoistGirder Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSjiParallelChordJoistGirder Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSjiParallelChordJoistGirder Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSjiParallelChordJoistGirder Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSpanningMember_ : IList_IIsmSpanningMember_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember> mAnyIListItem;

    public CIList_IIsmSpanningMember_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember>();
    }

    public CIList_IIsmSpanningMember_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSpanningMember this[int Index]
    {
      get
      {
        return new CIIsmSpanningMember(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSpanningMember Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSpanningMember Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSpanningMember Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSpanningMember Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSpanningMember Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSpiralTieRebar_ : IList_IIsmSpiralTieRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar> mAnyIListItem;

    public CIList_IIsmSpiralTieRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar>();
    }

    public CIList_IIsmSpiralTieRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSpiralTieRebar this[int Index]
    {
      get
      {
        return new CIIsmSpiralTieRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSpiralTieRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSpiralTieRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSpiralTieRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSpiralTieRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSpiralTieRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmStandardSteelDeck_ : IList_IIsmStandardSteelDeck_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck> mAnyIListItem;

    public CIList_IIsmStandardSteelDeck_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck>();
    }

    public CIList_IIsmStandardSteelDeck_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmStandardSteelDeck this[int Index]
    {
      get
      {
        return new CIIsmStandardSteelDeck(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmStandardSteelDeck Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmStandardSteelDeck Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmStandardSteelDeck Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmStandardSteelDeck Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmStandardSteelDeck Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmStandardsError_ : IList_IIsmStandardsError_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardsError> mAnyIListItem;

    public CIList_IIsmStandardsError_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmStandardsError>();
    }

    public CIList_IIsmStandardsError_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardsError> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStandardsError> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmStandardsError this[int Index]
    {
      get
      {
        return new CIIsmStandardsError(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmStandardsError Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmStandardsError Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmStandardsError Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmStandardsError Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmStandardsError Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSteel_ : IList_IIsmSteel_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSteel> mAnyIListItem;

    public CIList_IIsmSteel_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSteel>();
    }

    public CIList_IIsmSteel_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSteel> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSteel> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSteel this[int Index]
    {
      get
      {
        return new CIIsmSteel(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSteel Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSteel Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSteel Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSteel Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSteel Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmStory_ : IList_IIsmStory_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStory> mAnyIListItem;

    public CIList_IIsmStory_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmStory>();
    }

    public CIList_IIsmStory_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStory> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStory> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmStory this[int Index]
    {
      get
      {
        return new CIIsmStory(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmStory Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmStory Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmStory Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmStory Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmStory Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmStraightPerpendicularRebar_ : IList_IIsmStraightPerpendicularRebar_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar> mAnyIListItem;

    public CIList_IIsmStraightPerpendicularRebar_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar>();
    }

    public CIList_IIsmStraightPerpendicularRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmStraightPerpendicularRebar this[int Index]
    {
      get
      {
        return new CIIsmStraightPerpendicularRebar(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmStraightPerpendicularRebar Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmStraightPerpendicularRebar Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmStraightPerpendicularRebar Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmStraightPerpendicularRebar Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmStraightPerpendicularRebar Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSubStructure_ : IList_IIsmSubStructure_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSubStructure> mAnyIListItem;

    public CIList_IIsmSubStructure_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSubStructure>();
    }

    public CIList_IIsmSubStructure_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSubStructure> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSubStructure> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSubStructure this[int Index]
    {
      get
      {
        return new CIIsmSubStructure(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSubStructure Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSubStructure Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSubStructure Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSubStructure Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSubStructure Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSupportMember_ : IList_IIsmSupportMember_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSupportMember> mAnyIListItem;

    public CIList_IIsmSupportMember_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSupportMember>();
    }

    public CIList_IIsmSupportMember_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSupportMember> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSupportMember> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSupportMember this[int Index]
    {
      get
      {
        return new CIIsmSupportMember(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSupportMember Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSupportMember Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSupportMember Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSupportMember Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSupportMember Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSurfaceForceMemberLoad_ : IList_IIsmSurfaceForceMemberLoad_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad> mAnyIListItem;

    public CIList_IIsmSurfaceForceMemberLoad_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad>();
    }

    public CIList_IIsmSurfaceForceMemberLoad_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSurfaceForceMemberLoad this[int Index]
    {
      get
      {
        return new CIIsmSurfaceForceMemberLoad(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSurfaceForceMemberLoad Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSurfaceForceMemberLoad Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSurfaceForceMemberLoad Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSurfaceForceMemberLoad Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSurfaceForceMemberLoad Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSurfaceMember_ : IList_IIsmSurfaceMember_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember> mAnyIListItem;

    public CIList_IIsmSurfaceMember_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember>();
    }

    public CIList_IIsmSurfaceMember_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSurfaceMember this[int Index]
    {
      get
      {
        return new CIIsmSurfaceMember(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSurfaceMember Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSurfaceMember Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSurfaceMember Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSurfaceMember Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSurfaceMember Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSurfaceMemberModifier_ : IList_IIsmSurfaceMemberModifier_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier> mAnyIListItem;

    public CIList_IIsmSurfaceMemberModifier_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier>();
    }

    public CIList_IIsmSurfaceMemberModifier_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSurfaceMemberModifier this[int Index]
    {
      get
      {
        return new CIIsmSurfaceMemberModifier(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSurfaceMemberModifier Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSurfaceMemberModifier Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSurfaceMemberModifier Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSurfaceMemberModifier Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSurfaceMemberModifier Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSurfaceMemberOpening_ : IList_IIsmSurfaceMemberOpening_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening> mAnyIListItem;

    public CIList_IIsmSurfaceMemberOpening_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening>();
    }

    public CIList_IIsmSurfaceMemberOpening_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSurfaceMemberOpening this[int Index]
    {
      get
      {
        return new CIIsmSurfaceMemberOpening(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSurfaceMemberOpening Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSurfaceMemberOpening Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSurfaceMemberOpening Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSurfaceMemberOpening Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSurfaceMemberOpening Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmSurfaceMemberRegion_ : IList_IIsmSurfaceMemberRegion_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion> mAnyIListItem;

    public CIList_IIsmSurfaceMemberRegion_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion>();
    }

    public CIList_IIsmSurfaceMemberRegion_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmSurfaceMemberRegion this[int Index]
    {
      get
      {
        return new CIIsmSurfaceMemberRegion(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmSurfaceMemberRegion Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmSurfaceMemberRegion Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmSurfaceMemberRegion Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmSurfaceMemberRegion Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmSurfaceMemberRegion Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmTableSection_ : IList_IIsmTableSection_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmTableSection> mAnyIListItem;

    public CIList_IIsmTableSection_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmTableSection>();
    }

    public CIList_IIsmTableSection_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmTableSection> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmTableSection> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmTableSection this[int Index]
    {
      get
      {
        return new CIIsmTableSection(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmTableSection Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmTableSection Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmTableSection Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmTableSection Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmTableSection Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmTableSteelDeck_ : IList_IIsmTableSteelDeck_
  {
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck> mAnyIListItem;

    public CIList_IIsmTableSteelDeck_()
    {
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck>();
    }

    public CIList_IIsmTableSteelDeck_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck> AnyIListItem)
    {
      mAnyIListItem = AnyIListItem;
    }

    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck> GetInterface()
    {
      return mAnyIListItem;
    }

    public IIsmTableSteelDeck this[int Index]
    {
      get
      {
        return new CIIsmTableSteelDeck(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmTableSteelDeck Item)
    {
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmTableSteelDeck Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }

    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmTableSteelDeck Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmTableSteelDeck Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmTableSteelDeck Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }

}
