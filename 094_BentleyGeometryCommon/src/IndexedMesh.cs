using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
  /// <summary>
  /// helper class to define mesh's vertex indexes.
  /// </summary>
  [Serializable]
  public class IndexedMesh : Bentley.Geometry.Common.NullGeometry, Bentley.Geometry.Common.IIndexedMeshConstruction, Bentley.Geometry.Common.IIndexedMeshGetIndexedData, Bentley.Geometry.Common.IIndexedMesh, Bentley.Geometry.Common.ISurface, Bentley.Geometry.Common.IGeometry, Bentley.Collections.IExtendable, Bentley.Geometry.Common.IIndexedMeshSetIndexedData
  {
  /// <summary>
  /// Every list stays null until its first Add, so a mesh without params, normals or colours
  /// allocates nothing for them. Each getter, counter and enumerator treats null as empty instead
  /// of throwing.
  /// </summary>
  private System.Collections.Generic.List<Bentley.Geometry.DPoint3d> mCoord;
  private System.Collections.Generic.List<System.Int32> mPointIndex;
  private System.Collections.Generic.List<Bentley.Geometry.DPoint2d> mParam;
  private System.Collections.Generic.List<System.Int32> mParamIndex;
  private System.Collections.Generic.List<Bentley.Geometry.DVector3d> mNormal;
  private System.Collections.Generic.List<System.Int32> mNormalIndex;
  /// <summary>
  /// Colours are held as DVector3d values, like normals, and have their own index list, independent
  /// of the point indices.
  /// </summary>
  private System.Collections.Generic.List<Bentley.Geometry.DVector3d> mColor;
  private System.Collections.Generic.List<System.Int32> mColorIndex;

  #region Construction
  /// <summary>
  /// Mesh Constructor.
  /// Associated Bentley.Geometry.IIndexedMeshConstruction member function:
  ///      AddCoord  GetCoordCount  Coords
  ///      AddCoordIndex  GetCoordIndexCount  CoordIndexs
  ///      AddParam  GetParamCount  Params
  ///      AddParamIndex  GetParamIndexCount  ParamIndexs
  ///      AddNormal  GetNormalCount  Normals
  ///      AddNormalIndex  GetNormalIndexCount  NormalIndexs
  ///      AddColor  GetColorCount  Colors
  ///      AddColorIndex  GetColorIndexCount  ColorIndexs
  /// </summary>
  public IndexedMesh()
  {
  }

  /// <summary>
  /// Adds DPoint3d.
  /// </summary>
  /// <param name="xyz"> DPoint3d. </param>
  public bool AddCoord(DPoint3d xyz)
  {
    // Lazy creation means GetCoordCount returns 0 both before any add and after an empty
    // construction, with no way to tell the two apart.
    if (mCoord == null)
    {
      mCoord = new System.Collections.Generic.List<DPoint3d>(); ;
    }
    mCoord.Add(xyz);
    // Adding cannot fail here, so the result is always true.
    return true;
  }
  /// <summary>
  /// Gets point count in the xyz array.
  /// </summary>
  /// <returns>Return point count.</returns>
  public int GetCoordCount() { return mCoord == null ? 0 : mCoord.Count; }
  /// <summary>
  /// Returns Point array.
  /// </summary>
  /// <returns>Return point array through "yield" clause.</returns>
  public System.Collections.Generic.IEnumerable<DPoint3d> Coords()
  {
    // Yields items straight from the live list; adding to or setting the points while this
    // sequence is being enumerated makes List enumeration throw.
    if (mCoord != null)
      foreach (DPoint3d v in mCoord)
      {
        yield return v;
      }
  }
  /// <summary>
  /// Adds Index (starts from 0) for xyz array.
  /// </summary>
  /// <param name="id"> index. </param>
  public bool AddCoordIndex(int id)
  {
    if (mPointIndex == null)
    {
      mPointIndex = new System.Collections.Generic.List<int>();
    }
    // Ids are stored as given, with no range or duplicate check against the point list, and the
    // point and index lists may be filled in any order.
    mPointIndex.Add(id);
    return true;
  }
  /// <summary>
  /// Gets point index count in the point index array.
  /// </summary>
  /// <returns>Return point index count.</returns>
  public int GetCoordIndexCount() { return mPointIndex == null ? 0 : mPointIndex.Count; }
  /// <summary>
  /// Returns point index array.
  /// </summary>
  /// <returns>Return point index array through "yield" clause.</returns>
  public System.Collections.Generic.IEnumerable<int> CoordIndexs()
  {
    // Yields nothing while no index has been added, and reads the live list, so it must not be
    // changed during enumeration.
    if (mPointIndex != null)
      foreach (int v in mPointIndex)
      {
        yield return v;
      }
  }
  /// <summary>
  /// Adds Param.
  /// </summary>
  /// <param name="uv"> DPoint2d. </param>
  public bool AddParam(DPoint2d uv)
  {
    if (mParam == null)
    {
      mParam = new System.Collections.Generic.List<DPoint2d>(); ;
    }
    mParam.Add(uv);
    return true;
  }
  /// <summary>
  /// Gets Param count in the param array.
  /// </summary>
  /// <returns>Return Param count.</returns>
  public int GetParamCount() { return mParam == null ? 0 : mParam.Count; }
  /// <summary>
  /// Returns Param array.
  /// </summary>
  /// <returns>Return Param array through "yield" clause.</returns>
  public System.Collections.Generic.IEnumerable<DPoint2d> Params()
  {
    if (mParam != null)
      foreach (DPoint2d v in mParam)
      {
        yield return v;
      }
  }
  /// <summary>
  /// Adds Index (starts from 0) for Param array.
  /// </summary>
  /// <param name="id"> index. </param>
  public bool AddParamIndex(int id)
  {
    if (mParamIndex == null)
    {
      mParamIndex = new System.Collections.Generic.List<int>();
    }
    mParamIndex.Add(id);
    return true;
  }
  /// <summary>
  /// Gets Param index count in the Param index array.
  /// </summary>
  /// <returns>Return Param index count.</returns>
  public int GetParamIndexCount() { return mParamIndex == null ? 0 : mParamIndex.Count; }
  /// <summary>
  /// Returns Param index array.
  /// </summary>
  /// <returns>Return Param index array through "yield" clause.</returns>
  public System.Collections.Generic.IEnumerable<int> ParamIndexs()
  {
    if (mParamIndex != null)
      foreach (int v in mParamIndex)
      {
        yield return v;
      }
  }
  /// <summary>
  /// Adds DVector3d.
  /// </summary>
  /// <param name="normal"> DVector3d. </param>
  public bool AddNormal(DVector3d normal)
  {
    if (mNormal == null)
    {
      mNormal = new System.Collections.Generic.List<DVector3d>(); ;
    }
    mNormal.Add(normal);
    return true;
  }
  /// <summary>
  /// Gets normal count in the normal array.
  /// </summary>
  /// <returns>Return normal count.</returns>
  public int GetNormalCount() { return mNormal == null ? 0 : mNormal.Count; }
  /// <summary>
  /// Returns normal array.
  /// </summary>
  /// <returns>Return normal array through "yield" clause.</returns>
  public System.Collections.Generic.IEnumerable<DVector3d> Normals()
  {
    if (mNormal != null)
      foreach (DVector3d v in mNormal)
      {
        yield return v;
      }
  }
  /// <summary>
  /// Adds Index (starts from 0) for normal array.
  /// </summary>
  /// <param name="id"> index. </param>
  public bool AddNormalIndex(int id)
  {
    if (mNormalIndex == null)
    {
      mNormalIndex = new System.Collections.Generic.List<int>();
    }
    mNormalIndex.Add(id);
    return true;
  }
  /// <summary>
  /// Gets normal index count in the normal index array.
  /// </summary>
  /// <returns>Return normal index count.</returns>
  public int GetNormalIndexCount() { return mNormalIndex == null ? 0 : mNormalIndex.Count; }
  /// <summary>
  /// Returns normal index array.
  /// </summary>
  /// <returns>Return normal index array through "yield" clause.</returns>
  public System.Collections.Generic.IEnumerable<int> NormalIndexs()
  {
    if (mNormalIndex != null)
      foreach (int v in mNormalIndex)
      {
        yield return v;
      }
  }
  /// <summary>
  /// Adds Color.
  /// </summary>
  /// <param name="color"> DVector3d. </param>
  public bool AddColor(DVector3d color)
  {
    if (mColor == null)
    {
      mColor = new System.Collections.Generic.List<DVector3d>(); ;
    }
    mColor.Add(color);
    return true;
  }
  /// <summary>
  /// Gets color count in the color array.
  /// </summary>
  /// <returns>Return color count.</returns>
  public int GetColorCount() { return mColor == null ? 0 : mColor.Count; }
  /// <summary>
  /// Returns color array.
  /// </summary>
  /// <returns>Return color array through "yield" clause.</returns>
  public System.Collections.Generic.IEnumerable<DVector3d> Colors()
  {
    if (mColor != null)
      foreach (DVector3d v in mColor)
      {
        yield return v;
      }
  }
  /// <summary>
  /// Adds Index (starts from 0) for Color array.
  /// </summary>
  /// <param name="id"> index. </param>
  public bool AddColorIndex(int id)
  {
    if (mColorIndex == null)
    {
      mColorIndex = new System.Collections.Generic.List<int>();
    }
    mColorIndex.Add(id);
    return true;
  }
  /// <summary>
  /// Gets color index count in the color index array.
  /// </summary>
  /// <returns>Return color index count.</returns>
  public int GetColorIndexCount() { return mColorIndex == null ? 0 : mColorIndex.Count; }
  /// <summary>
  /// Returns color index array.
  /// </summary>
  /// <returns>Return color index array through "yield" clause.</returns>
  public System.Collections.Generic.IEnumerable<int> ColorIndexs()
  {
    if (mColorIndex != null)
      foreach (int v in mColorIndex)
      {
        yield return v;
      }
  }

  /// <summary>
  /// Validate the mesh based on defined vertex arrays.
  /// </summary>
  public bool ValidateConstruction()
  {
    // Always reports success; no count or index range is compared here, so a true result says
    // nothing about whether the index lists fit their arrays.
    return true;
  }
  #endregion
  #region GetIndexedData
  /// <summary>
  /// Gets nth point (never null. 3d).
  /// </summary>
  /// <param name="index"> Zero-based coord index. </param>
  /// <param name="value"> Coord (never null. 3d).  </param>
  public bool TryGetCoord(int index, out Bentley.Geometry.DPoint3d value)
  {
    // A read never throws. With no list yet, value is the default point and the result is false;
    // an index below zero gives item 0 and one at or past the end gives the last item, both still
    // returning false. With 3 points, index 5 yields point 2 and false, so callers must check the
    // result before using value.
    if (this.mCoord == null)
    {
      value = default(Bentley.Geometry.DPoint3d); return false;
    }
    int count = this.mCoord.Count;
    if (index < 0) { value = default(Bentley.Geometry.DPoint3d); if (count > 0) { value = this.mCoord[0]; } return false; }
    // This check comes after the negative one, so an empty but allocated list falls through both
    // with the default value, the same as a null list.
    if (index >= count) { value = default(Bentley.Geometry.DPoint3d); if (count > 0) { value = this.mCoord[count - 1]; } return false; }
    value = this.mCoord[index];
    return true;
  }
  /// <summary>
  /// Sets nth point (never null. 3d).
  /// </summary>
  /// <param name="index"> Zero-based coord index. </param>
  /// <param name="value"> Coord (never null. 3d).  </param>
  public bool TrySetCoord(int index, Bentley.Geometry.DPoint3d value)
  {
    // A write never grows the list and never clamps: an index outside 0..Count-1, or a list never
    // allocated, leaves the data untouched and returns false. New items must go through AddCoord.
    if (this.mCoord != null && 0 <= index && index < this.mCoord.Count)
    {
      this.mCoord[index] = value;
      return true;
    }
    return false;
  }
  /// <summary>
  /// Gets nth coord index (optional).
  /// </summary>
  /// <param name="index"> Zero-based coord index index. </param>
  /// <param name="value"> Coord index (optional).  </param>
  public bool TryGetCoordIndex(int index, out int value)
  {
    // Index reads follow the same clamping rule as the item reads: a value of 0 with false means
    // there is no list or it is empty, while a nonzero value with false is the nearest end entry.
    // A false result with value 0 can therefore also be a clamped real index of 0.
    if (this.mPointIndex == null)
    {
      value = 0; return false;
    }
    int count = this.mPointIndex.Count;
    if (index < 0) { value = 0; if (count > 0) { value = this.mPointIndex[0]; } return false; }
    if (index >= count) { value = 0; if (count > 0) { value = this.mPointIndex[count - 1]; } return false; }
    value = this.mPointIndex[index];
    return true;
  }
  /// <summary>
  /// Sets nth coord index (optional).
  /// </summary>
  /// <param name="index"> Zero-based coord index index. </param>
  /// <param name="value"> Coord index (optional).  </param>
  public bool TrySetCoordIndex(int index, int value)
  {
    // The stored index is not checked against the point count, so it may name a point that does
    // not exist yet or never will.
    if (this.mPointIndex != null && 0 <= index && index < this.mPointIndex.Count)
    {
      this.mPointIndex[index] = value;
      return true;
    }
    return false;
  }
  /// <summary>
  /// Gets nth param (never null. 2d).
  /// </summary>
  /// <param name="index"> Zero-based param index. </param>
  /// <param name="value"> Param (never null. 2d).  </param>
  public bool TryGetParam(int index, out Bentley.Geometry.DPoint2d value)
  {
    if (this.mParam == null)
    {
      value = default(Bentley.Geometry.DPoint2d); return false;
    }
    int count = this.mParam.Count;
    // Same clamped read as TryGetCoord: out-of-range positions give the first or last param with
    // false, and no list gives the default value.
    if (index < 0) { value = default(Bentley.Geometry.DPoint2d); if (count > 0) { value = this.mParam[0]; } return false; }
    if (index >= count) { value = default(Bentley.Geometry.DPoint2d); if (count > 0) { value = this.mParam[count - 1]; } return false; }
    value = this.mParam[index];
    return true;
  }
  /// <summary>
  /// Sets nth param (never null. 2d).
  /// </summary>
  /// <param name="index"> Zero-based param index. </param>
  /// <param name="value"> Param (never null. 2d).  </param>
  public bool TrySetParam(int index, Bentley.Geometry.DPoint2d value)
  {
    // Only replaces an existing param; it cannot extend the list.
    if (this.mParam != null && 0 <= index && index < this.mParam.Count)
    {
      this.mParam[index] = value;
      return true;
    }
    return false;
  }
  /// <summary>
  /// Gets nth param index (optional).
  /// </summary>
  /// <param name="index"> Zero-based param index. </param>
  /// <param name="value"> Param index (optional).  </param>
  public bool TryGetParamIndex(int index, out int value)
  {
    if (this.mParamIndex == null)
    {
      value = 0; return false;
    }
    int count = this.mParamIndex.Count;
    // Clamped read: out-of-range positions give the first or last param index with false, and no
    // list or an empty list gives 0 with false.
    if (index < 0) { value = 0; if (count > 0) { value = this.mParamIndex[0]; } return false; }
    if (index >= count) { value = 0; if (count > 0) { value = this.mParamIndex[count - 1]; } return false; }
    value = this.mParamIndex[index];
    return true;
  }
  /// <summary>
  /// Sets nth param index (optional).
  /// </summary>
  /// <param name="index"> Zero-based param index. </param>
  /// <param name="value"> Param index (optional).  </param>
  public bool TrySetParamIndex(int index, int value)
  {
    if (this.mParamIndex != null && 0 <= index && index < this.mParamIndex.Count)
    {
      this.mParamIndex[index] = value;
      return true;
    }
    return false;
  }
  /// <summary>
  /// Gets nth normal (never null. 3d).
  /// </summary>
  /// <param name="index"> Zero-based normal index. </param>
  /// <param name="value"> Normal (never null. 3d).  </param>
  public bool TryGetNormal(int index, out Bentley.Geometry.DVector3d value)
  {
    if (this.mNormal == null)
    {
      value = default(Bentley.Geometry.DVector3d); return false;
    }
    int count = this.mNormal.Count;
    // Same clamped read as TryGetCoord: the nearest end normal comes back with false, and no list
    // gives the default vector.
    if (index < 0) { value = default(Bentley.Geometry.DVector3d); if (count > 0) { value = this.mNormal[0]; } return false; }
    if (index >= count) { value = default(Bentley.Geometry.DVector3d); if (count > 0) { value = this.mNormal[count - 1]; } return false; }
    value = this.mNormal[index];
    return true;
  }
  /// <summary>
  /// Sets nth normal (never null. 3d).
  /// </summary>
  /// <param name="index"> Zero-based normal index. </param>
  /// <param name="value"> Normal (never null. 3d).  </param>
  public bool TrySetNormal(int index, Bentley.Geometry.DVector3d value)
  {
    // Only replaces an existing normal; the vector is stored as given.
    if (this.mNormal != null && 0 <= index && index < this.mNormal.Count)
    {
      this.mNormal[index] = value;
      return true;
    }
    return false;
  }
  /// <summary>
  /// Gets nth normal index (optional).
  /// </summary>
  /// <param name="index"> Zero-based normal index. </param>
  /// <param name="value"> Normal index (optional).  </param>
  public bool TryGetNormalIndex(int index, out int value)
  {
    if (this.mNormalIndex == null)
    {
      value = 0; return false;
    }
    int count = this.mNormalIndex.Count;
    // Clamped read: out-of-range positions give the first or last normal index with false, and no
    // list gives 0.
    if (index < 0) { value = 0; if (count > 0) { value = this.mNormalIndex[0]; } return false; }
    if (index >= count) { value = 0; if (count > 0) { value = this.mNormalIndex[count - 1]; } return false; }
    value = this.mNormalIndex[index];
    return true;
  }
  /// <summary>
  /// Sets nth normal index (optional).
  /// </summary>
  /// <param name="index"> Zero-based normal index. </param>
  /// <param name="value"> Normal index (optional).  </param>
  public bool TrySetNormalIndex(int index, int value)
  {
    if (this.mNormalIndex != null && 0 <= index && index < this.mNormalIndex.Count)
    {
      this.mNormalIndex[index] = value;
      return true;
    }
    return false;
  }
  /// <summary>
  /// Gets nth color (never null. 3d).
  /// </summary>
  /// <param name="index"> Zero-based color index. </param>
  /// <param name="value"> Color (never null. 3d).  </param>
  public bool TryGetColor(int index, out Bentley.Geometry.DVector3d value)
  {
    if (this.mColor == null)
    {
      value = default(Bentley.Geometry.DVector3d); return false;
    }
    int count = this.mColor.Count;
    // Same clamped read as TryGetCoord: the nearest end colour comes back with false, and no list
    // gives the default vector.
    if (index < 0) { value = default(Bentley.Geometry.DVector3d); if (count > 0) { value = this.mColor[0]; } return false; }
    if (index >= count) { value = default(Bentley.Geometry.DVector3d); if (count > 0) { value = this.mColor[count - 1]; } return false; }
    value = this.mColor[index];
    return true;
  }
  /// <summary>
  /// Sets nth color (never null. 3d).
  /// </summary>
  /// <param name="index"> Zero-based color index. </param>
  /// <param name="value"> Color (never null. 3d).  </param>
  public bool TrySetColor(int index, Bentley.Geometry.DVector3d value)
  {
    // Only replaces an existing colour; it cannot extend the list.
    if (this.mColor != null && 0 <= index && index < this.mColor.Count)
    {
      this.mColor[index] = value;
      return true;
    }
    return false;
  }
  /// <summary>
  /// Gets nth color index (optional).
  /// </summary>
  /// <param name="index"> Zero-based color index. </param>
  /// <param name="value"> Color index (optional).  </param>
  public bool TryGetColorIndex(int index, out int value)
  {
    if (this.mColorIndex == null)
    {
      value = 0; return false;
    }
    int count = this.mColorIndex.Count;
    // Clamped read: out-of-range positions give the first or last colour index with false, and no
    // list gives 0.
    if (index < 0) { value = 0; if (count > 0) { value = this.mColorIndex[0]; } return false; }
    if (index >= count) { value = 0; if (count > 0) { value = this.mColorIndex[count - 1]; } return false; }
    value = this.mColorIndex[index];
    return true;
  }
  /// <summary>
  /// Sets nth color index (optional).
  /// </summary>
  /// <param name="index"> Zero-based color index. </param>
  /// <param name="value"> Color index (optional).  </param>
  public bool TrySetColorIndex(int index, int value)
  {
    if (this.mColorIndex != null && 0 <= index && index < this.mColorIndex.Count)
    {
      this.mColorIndex[index] = value;
      return true;
    }
    return false;
  }

  #endregion
  }
}
