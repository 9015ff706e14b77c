namespace Bentley.GeometryNET.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Bentley.GeometryNET;
    using Bentley.GeometryNET.Common;

    /// <summary>
    /// Holds four value lists, each paired with its own index list. Every list starts null and is
    /// created by its first Add call. Until then its count reads 0, its Try methods fail and its
    /// enumerator yields nothing. Stored index values are never compared with the value lists, so
    /// an index list may hold negative numbers, duplicates or numbers past the value count.
    /// </summary>
    [Serializable]
    public class IndexedMesh : NullGeometry, IIndexedMeshConstruction, IIndexedMeshGetIndexedData, IIndexedMeshSetIndexedData
    {
        /// <summary>
        /// mPointIndex refers into mCoord. The two lists grow independently, so their lengths need
        /// not match.
        /// </summary>
        private List<DPoint3d> mCoord;
        private List<int> mPointIndex;

        /// <summary>
        /// mParamIndex refers into mParam, with no length tie between them.
        /// </summary>
        private List<DPoint2d> mParam;
        private List<int> mParamIndex;

        /// <summary>
        /// mNormalIndex refers into mNormal. Normals are stored exactly as given and are not
        /// normalized here.
        /// </summary>
        private List<DVector3d> mNormal;
        private List<int> mNormalIndex;

        /// <summary>
        /// Colours are stored as DVector3d, one vector per colour, and mColorIndex refers into
        /// mColor.
        /// </summary>
        private List<DVector3d> mColor;
        private List<int> mColorIndex;

        /// <summary>
        ///  Initializes a new instance of the <see cref="IndexedMesh"/> class with default settings.
        /// </summary>
        public IndexedMesh()
        {
        }

        /// <summary>
        /// Add a new point to the list.
        /// </summary>
        /// <param name="xyz">The Cartesian coordinates to add to list.</param>
        /// <returns>True if the point has beem added to the list. False if failed.</returns>
        public bool AddCoord(DPoint3d xyz)
        {
            // The list is created on first use. AddCoord has no failure path, so it always returns
            // true.
            if (mCoord == null)
                mCoord = new List<DPoint3d>();

            mCoord.Add(xyz);
            return true;
        }

        /// <summary>
        /// Gets the number of xyz points in the list.
        /// </summary>
        /// <returns>The number of xyz points in the list.</returns>
        public int GetCoordCount()
        {
            // A never-created list counts as empty, so callers need no null check.
            if (mCoord != null)
                return mCoord.Count;
            else
                return 0;
        }

        /// <summary>
        /// Adds a vertex index to the list.
        /// </summary>
        /// <returns>True or false.</returns>
        public bool AddCoordIndex(int coordIndex)
        {
            // Any int is accepted, including negative or out-of-range values.
            if (mPointIndex == null)
                mPointIndex = new List<int>();

            mPointIndex.Add(coordIndex);
            return true;
        }

        /// <summary>
        /// Gets the number of indexed vetices in the list.
        /// </summary>
        /// <returns>The number of indexed vetices in the list.</returns>
        public int GetCoordIndexCount()
        {
            if (mPointIndex != null)
                return mPointIndex.Count;
            else
                return 0;
        }

        /// <summary>
        /// Add a new parameter to the list.
        /// </summary>
        /// <param name="uv">The parameter to add to list.</param>
        /// <returns>True if the parameter has beem added to the list. False if failed.</returns>
        public bool AddParam(DPoint2d uv)
        {
            // Same lazy creation as AddCoord. This method always returns true.
            if (mParam == null)
                mParam = new List<DPoint2d>();

            mParam.Add(uv);
            return true;
        }

        /// <summary>
        /// Gets the number of parameters in the list.
        /// </summary>
        /// <returns>The number of parameters in the list.</returns>
        public int GetParamCount()
        {
            if (mParam != null)
                return mParam.Count;
            else
                return 0;
        }

        /// <summary>
        /// Adds a param index to the list.
        /// </summary>
        /// <returns>True or false.</returns>
        public bool AddParamIndex(int paramIndex)
        {
            // Any int is accepted, with no check against GetParamCount.
            if (mParamIndex == null)
                mParamIndex = new List<int>();

            mParamIndex.Add(paramIndex);
            return true;
        }

        /// <summary>
        /// Gets the number of indexed param in the list.
        /// </summary>
        /// <returns>The number of indexed param in the list.</returns>
        public int GetParamIndexCount()
        {
            if (mParamIndex != null)
                return mParamIndex.Count;
            else
                return 0;
        }

        /// <summary>
        /// Add a new normal to the list.
        /// </summary>
        /// <param name="normal">The normal to add to list.</param>
        /// <returns>True if the defined normal has beem added to the list. False if failed.</returns>
        public bool AddNormal(DVector3d normal)
        {
            // Same lazy creation as AddCoord. This method always returns true.
            if (mNormal == null)
                mNormal = new List<DVector3d>();

            mNormal.Add(normal);
            return true;
        }

        /// <summary>
        /// Gets the number of normals in the list.
        /// </summary>
        /// <returns>The number of normals in the list.</returns>
        public int GetNormalCount()
        {
            if (mNormal != null)
                return mNormal.Count;
            else
                return 0;
        }

        /// <summary>
        /// Adds a normal index to the list.
        /// </summary>
        /// <returns>True or false.</returns>
        public bool AddNormalIndex(int normalIndex)
        {
            // Any int is accepted, with no check against GetNormalCount.
            if (mNormalIndex == null)
                mNormalIndex = new List<int>();

            mNormalIndex.Add(normalIndex);
            return true;
        }

        /// <summary>
        /// Gets the number of indexed normal in the list.
        /// </summary>
        /// <returns>The number of indexed normal in the list.</returns>
        public int GetNormalIndexCount()
        {
            if (mNormalIndex != null)
                return mNormalIndex.Count;
            else
                return 0;
        }

        /// <summary>
        /// Add a new color to the list.
        /// </summary>
        /// <param name="color">The color to add to list.</param>
        /// <returns>True if the defined color has beem added to the list. False if failed.</returns>
        public bool AddColor(DVector3d color)
        {
            // Same lazy creation as AddCoord. This method always returns true.
            if (mColor == null)
                mColor = new List<DVector3d>();

            mColor.Add(color);
            return true;
        }

        /// <summary>
        /// Gets the number of colors in the list.
        /// </summary>
        /// <returns>The number of colors in the list.</returns>
        public int GetColorCount()
        {
            if (mColor != null)
                return mColor.Count;
            else
                return 0;
        }

        /// <summary>
        /// Adds a color index to the list.
        /// </summary>
        /// <returns>True or false.</returns>
        public bool AddColorIndex(int colorIndex)
        {
            // Any int is accepted, with no check against GetColorCount.
            if (mColorIndex == null)
                mColorIndex = new List<int>();

            mColorIndex.Add(colorIndex);
            return true;
        }

        /// <summary>
        /// Gets the number of indexed color in the list.
        /// </summary>
        /// <returns>The number of indexed color in the list.</returns>
        public int GetColorIndexCount()
        {
            if (mColorIndex != null)
                return mColorIndex.Count;
            else
                return 0;
        }

        /// <summary>
        /// Executes a final validation of the data provided via the Add* methods
        /// in order to satisfy the "RULES FOR VALIDITY" guaranty for all geometric
        /// types.
        /// </summary>
        /// <returns>Always true; no checks are performed.</returns>
        public bool ValidateConstruction()
        {
            return true;
        }

        /// <summary>
        /// Dispatches this object to the DD Handler of the specified <paramref name="handler"/> by invoking the correct
        /// DDHandle method for this type.  <para/>
        /// Used for the visitor pattern to execute this particular type because it allows for difference to the <paramref name="handler"/> object.
        /// </summary>
        /// <param name="handler">The AbstractDDHandler</param>
        public override void DispatchToDDHandler(AbstractDDHandler handler)
        {
            // The call is made here, where the static type is IndexedMesh, so the compiler binds
            // the DDHandle overload for this type. A null handler throws NullReferenceException.
            handler.DDHandle(this);
        }

        /// <summary>
        /// Try to return xyz point from mesh based on index if it exists,
        /// or the value of the first or last item otherwise.
        /// </summary>
        /// <param name="index">The index of the xyz point.</param>
        /// <param name="value">The location for the result xyz point if the function is successful, or the first or last item if it is not.</param>
        /// <returns>True if the parameters are valid. False if invalid. </returns>
        public bool TryGetCoord(int index, out DPoint3d value)
        {
            // A null list means no point was ever added, so the out value is a default DPoint3d
            // and the result is false.
            if (this.mCoord == null)
            {
                value = new DPoint3d();
                return false;
            }

            // Out-of-range indexes are clamped, not rejected. With three points, index 5 yields
            // the point at 2 and index -1 yields the point at 0, and both return false. Callers
            // must test the result before trusting the value.
            int count = this.mCoord.Count;
            if (index < 0)
            {
                value = new DPoint3d();
                // The count guard keeps an empty list from throwing. Through the Add methods, a
                // created list always holds at least one item.
                if (count > 0)
                    value = this.mCoord[0];

                return false;

            }
            else if (index >= count)
            {
                value = new DPoint3d();
                if (count > 0)
                    value = this.mCoord[count - 1];

                return false;
            }

            // Only an index in 0..count-1 reaches this line and returns true.
            value = this.mCoord[index];
            return true;
        }

        /// <summary>
        /// Sets spceified xyz point if index is valid.
        /// </summary>
        /// <param name="index">The index of the xyz point.</param>
        /// <param name="value">The xyz point to copy.</param>
        /// <returns>True if the xyz point is assigned. False if failed.</returns>
        public bool TrySetCoord(int index, DPoint3d value)
        {
            // Set never grows the list. An index equal to the count fails instead of appending, so
            // new points must go through AddCoord.
            if (mCoord != null)
            {
                if ((0 <= index) && (index < this.mCoord.Count))
                {
                    this.mCoord[index] = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Try to return vertex number from mesh based on parameters index if it exists,
        /// or the value of the first or last item otherwise.
        /// </summary>
        /// <param name="index">The parameters index for the vertex.</param>
        /// <param name="value">The location for the result vertex point if the function is successful, or the first or last item if it is not.</param>
        /// <returns>True if the parameters are valid. False if invalid. </returns>
        public bool TryGetCoordIndex(int index, out int value)
        {
            // Same clamping as TryGetCoord. With index list {4, 7}, index 9 gives 7 and false, and
            // index -2 gives 4 and false. A false result with value 0 may mean no index list
            // exists yet, or may be a clamped 0.
            if (this.mPointIndex == null)
            {
                value = 0;
                return false;
            }

            int count = this.mPointIndex.Count;
            if (index < 0)
            {
                value = 0;
                if (count > 0)
                    value = this.mPointIndex[0];

                return false;

            }
            else if (index >= count)
            {
                value = 0;
                if (count > 0)
                    value = this.mPointIndex[count - 1];

                return false;
            }

            value = this.mPointIndex[index];
            return true;
        }

        /// <summary>
        /// Sets spceified vertex if index is valid.
        /// </summary>
        /// <param name="index">The index of the vertex.</param>
        /// <param name="value">The vertex do be copied.</param>
        /// <returns>True if the xyz vertex is assigned. False if failed.</returns>
        public bool TrySetCoordIndex(int index, int value)
        {
            // The index must lie in 0..count-1. The stored value itself may be any int.
            if (mPointIndex != null)
            {
                if ((0 <= index) && (index < this.mPointIndex.Count))
                {
                    this.mPointIndex[index] = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Try to return parameters from mesh based on parameters index if it exists,
        /// or the value of the first or last item otherwise.
        /// </summary>
        /// <param name="index">The parameters index for the parameters.</param>
        /// <param name="value">The location for the result parameters if the function is successful, or the first or last item if it is not.</param>
        /// <returns>True if the parameters are valid. False if invalid. </returns>
        public bool TryGetParam(int index, out DPoint2d value)
        {
            // Same rules as TryGetCoord. With params {a, b}, index 2 gives b and false.
            if (this.mParam == null)
            {
                value = new DPoint2d();
                return false;
            }

            int count = this.mParam.Count;
            if (index < 0)
            {
                value = new DPoint2d();
                if (count > 0)
                    value = this.mParam[0];

                return false;

            }
            else if (index >= count)
            {
                value = new DPoint2d();
                if (count > 0)
                    value = this.mParam[count - 1];

                return false;
            }

            value = this.mParam[index];
            return true;
        }

        /// <summary>
        /// Sets spceified parameters if index is valid.
        /// </summary>
        /// <param name="index">The index of the parameters.</param>
        /// <param name="value">The parameters do be copied.</param>
        /// <returns>True if the parameters are assigned. False if failed.</returns>
        public bool TrySetParam(int index, DPoint2d value)
        {
            // Set never appends. Use AddParam to extend the list.
            if (mParam != null)
            {
                if ((0 <= index) && (index < this.mParam.Count))
                {
                    this.mParam[index] = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Try to return paramter number from mesh based on parameters index if it exists,
        /// or the value of the first or last item otherwise.
        /// </summary>
        /// <param name="index">The parameters index for the params.</param>
        /// <param name="value">The location for the result param if the function is successful, or the first or last item if it is not.</param>
        /// <returns>True if the parameters are valid. False if invalid. </returns>
        public bool TryGetParamIndex(int index, out int value)
        {
            // Same clamping as TryGetCoordIndex. Value 0 with false may mean no list exists yet.
            if (this.mParamIndex == null)
            {
                value = 0;
                return false;
            }

            int count = this.mParamIndex.Count;
            if (index < 0)
            {
                value = 0;
                if (count > 0)
                    value = this.mParamIndex[0];

                return false;

            }
            else if (index >= count)
            {
                value = 0;
                if (count > 0)
                    value = this.mParamIndex[count - 1];

                return false;
            }

            value = this.mParamIndex[index];
            return true;
        }

        /// <summary>
        /// Sets spceified param index if index is valid.
        /// </summary>
        /// <param name="index">The index of the param index.</param>
        /// <param name="value">The param index do be copied.</param>
        /// <returns>True if the param index is assigned. False if failed.</returns>
        public bool TrySetParamIndex(int index, int value)
        {
            // The index must lie in 0..count-1, and any int value is stored.
            if (mParamIndex != null)
            {
                if ((0 <= index) && (index < this.mParamIndex.Count))
                {
                    this.mParamIndex[index] = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Try to return normal from mesh based on index if it exists,
        /// or the value of the first or last item otherwise.
        /// </summary>
        /// <param name="index">The index of the normal.</param>
        /// <param name="value">The location for the result normal if the function is successful, or the first or last item if it is not.</param>
        /// <returns>True if the parameters are valid. False if invalid. </returns>
        public bool TryGetNormal(int index, out DVector3d value)
        {
            // Same rules as TryGetCoord. With an empty history (null list), the result is a
            // default DVector3d and false.
            if (this.mNormal == null)
            {
                value = new DVector3d();
                return false;
            }

            int count = this.mNormal.Count;
            if (index < 0)
            {
                value = new DVector3d();
                if (count > 0)
                    value = this.mNormal[0];

                return false;

            }
            else if (index >= count)
            {
                value = new DVector3d();
                if (count > 0)
                    value = this.mNormal[count - 1];

                return false;
            }

            value = this.mNormal[index];
            return true;
        }

        /// <summary>
        /// Sets spceified normal if index is valid.
        /// </summary>
        /// <param name="index">The index of the normal.</param>
        /// <param name="value">The normal do be copied.</param>
        /// <returns>True if the normal is assigned. False if failed.</returns>
        public bool TrySetNormal(int index, DVector3d value)
        {
            // Set never appends. Use AddNormal to extend the list.
            if (mNormal != null)
            {
                if ((0 <= index) && (index < this.mNormal.Count))
                {
                    this.mNormal[index] = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Try to return normal index from mesh based on index if it exists,
        /// or the value of the first or last item otherwise.
        /// </summary>
        /// <param name="index">The index of the normal index.</param>
        /// <param name="value">The location for the result normal index if the function is successful, or the first or last item if it is not.</param>
        /// <returns>True if the parameters are valid. False if invalid. </returns>
        public bool TryGetNormalIndex(int index, out int value)
        {
            // Same clamping as TryGetCoordIndex, returning the first or last normal index with
            // false.
            if (this.mNormalIndex == null)
            {
                value = 0;
                return false;
            }

            int count = this.mNormalIndex.Count;
            if (index < 0)
            {
                value = 0;
                if (count > 0)
                    value = this.mNormalIndex[0];

                return false;

            }
            else if (index >= count)
            {
                value = 0;
                if (count > 0)
                    value = this.mNormalIndex[count - 1];

                return false;
            }

            value = this.mNormalIndex[index];
            return true;
        }

        /// <summary>
        /// Sets spceified normal index if index is valid.
        /// </summary>
        /// <param name="index">The index of the normal index.</param>
        /// <param name="value">The normal index do be copied.</param>
        /// <returns>True if the normal index is assigned. False if failed.</returns>
        public bool TrySetNormalIndex(int index, int value)
        {
            // The index must lie in 0..count-1, and any int value is stored.
            if (mNormalIndex != null)
            {
                if ((0 <= index) && (index < this.mNormalIndex.Count))
                {
                    this.mNormalIndex[index] = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Try to return color from mesh based on index if it exists,
        /// or the value of the first or last item otherwise.
        /// </summary>
        /// <param name="index">The index of the color.</param>
        /// <param name="value">The location for the result color if the function is successful, or the first or last item if it is not.</param>
        /// <returns>True if the parameters are valid. False if invalid. </returns>
        public bool TryGetColor(int index, out DVector3d value)
        {
            // Same rules as TryGetCoord. An out-of-range index returns the first or last colour
            // with false.
            if (this.mColor == null)
            {
                value = new DVector3d();
                return false;
            }

            int count = this.mColor.Count;
            if (index < 0)
            {
                value = new DVector3d();
                if (count > 0)
                    value = this.mColor[0];

                return false;

            }
            else if (index >= count)
            {
                value = new DVector3d();
                if (count > 0)
                    value = this.mColor[count - 1];

                return false;
            }

            value = this.mColor[index];
            return true;
        }

        /// <summary>
        /// Sets spceified color if index is valid.
        /// </summary>
        /// <param name="index">The index of the color.</param>
        /// <param name="value">The color do be copied.</param>
        /// <returns>True if the color is assigned. False if failed.</returns>
        public bool TrySetColor(int index, DVector3d value)
        {
            // Set never appends. Use AddColor to extend the list.
            if (mColor != null)
            {
                if ((0 <= index) && (index < this.mColor.Count))
                {
                    this.mColor[index] = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Try to return color index from mesh based on index if it exists,
        /// or the value of the first or last item otherwise.
        /// </summary>
        /// <param name="index">The index of the color index.</param>
        /// <param name="value">The location for the result color index if the function is successful, or the first or last item if it is not.</param>
        /// <returns>True if the parameters are valid. False if invalid. </returns>
        public bool TryGetColorIndex(int index, out int value)
        {
            // Same clamping as TryGetCoordIndex, returning the first or last colour index with
            // false.
            if (this.mColorIndex == null)
            {
                value = 0;
                return false;
            }

            int count = this.mColorIndex.Count;
            if (index < 0)
            {
                value = 0;
                if (count > 0)
                    value = this.mColorIndex[0];

                return false;

            }
            else if (index >= count)
            {
                value = 0;
                if (count > 0)
                    value = this.mColorIndex[count - 1];

                return false;
            }

            value = this.mColorIndex[index];
            return true;
        }

        /// <summary>
        /// Sets spceified color index if index is valid.
        /// </summary>
        /// <param name="index">The index of the color index.</param>
        /// <param name="value">The color index do be copied.</param>
        /// <returns>True if the color index is assigned. False if failed.</returns>
        public bool TrySetColorIndex(int index, int value)
        {
            // The index must lie in 0..count-1, and any int value is stored.
            if (mColorIndex != null)
            {
                if ((0 <= index) && (index < this.mColorIndex.Count))
                {
                    this.mColorIndex[index] = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This is an iterator, so the null test runs on the first MoveNext, not when Coords is
        /// called. Points added before enumeration starts are seen. Adding or setting a point
        /// during the loop makes the List enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerable<DPoint3d> Coords()
        {
            if (null != mCoord)
            {
                foreach (var item in mCoord)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Same deferred null test and same rule against changing the list during the loop as
        /// Coords.
        /// </summary>
        public IEnumerable<int> CoordIndexs()
        {
            if (null != mPointIndex)
            {
                foreach (var item in mPointIndex)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Same deferred behaviour as Coords. It yields nothing while no param was added.
        /// </summary>
        public IEnumerable<DPoint2d> Params()
        {
            if (null != mParam)
            {
                foreach (var item in mParam)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Same deferred behaviour as Coords.
        /// </summary>
        public IEnumerable<int> ParamIndexs()
        {
            if (null != mParamIndex)
            {
                foreach (var item in mParamIndex)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Same deferred behaviour as Coords. It yields nothing while no normal was added.
        /// </summary>
        public IEnumerable<DVector3d> Normals()
        {
            if (null != mNormal)
            {
                foreach (var item in mNormal)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Same deferred behaviour as Coords.
        /// </summary>
        public IEnumerable<int> NormalIndexs()
        {
            if (null != mNormalIndex)
            {
                foreach (var item in mNormalIndex)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Same deferred behaviour as Coords. It yields nothing while no colour was added.
        /// </summary>
        public IEnumerable<DVector3d> Colors()
        {
            if (null != mColor)
            {
                foreach (var item in mColor)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Same deferred behaviour as Coords.
        /// </summary>
        public IEnumerable<int> ColorIndexs()
        {
            if (null != mColorIndex)
            {
                foreach (var item in mColorIndex)
                {
                    yield return item;
                }
            }
        }
    }
}
