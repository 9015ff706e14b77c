using System;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;


namespace Bentley.GeometryNET
    {
    /// <summary>Polyface construction structure created from <see cref="FacetOptions"/>, which enables the option of working in arbitrary scaled and origin shifted coordinates.
    /// </summary>
    public partial class PolyfaceConstruction : IDisposable
        {
        /// <summary>
        /// Owns the native construction; every member below dereferences its Native pointer, so
        /// calls after Dispose or on a null holder throw.
        /// </summary>
        Bentley.Dgn.PolyfaceConstructionHolder m_nativeData;

        private void DisposeNativeData ()
            {
            // The null test lets Dispose run on an instance whose holder was never set.
            if (null != m_nativeData)
                m_nativeData.Dispose();
            }

        /// <summary>Releases all resources used by this <see cref="PolyfaceConstruction" />.</summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Only the explicit path releases the holder; the finalizer leaves it to the holder's
            // own finalizer, because it may already have been collected.
            if (disposing)
                {
                // free managed resources
                DisposeNativeData();
                }
            }
        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
            {
            this.Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>Test if indices should be reversed when added.
        /// If true, AddXXXXIndices will reverse the node order.
        ///</summary>
        public unsafe bool ReverseNewFacetIndexOrder
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.afe (m_nativeData.Native); }
            [param: MarshalAs (UnmanagedType.U1)] set { global::Module1.afn (m_nativeData.Native, value); }
            }

        /// <summary>Test if normals are to be reversed on addition.  May be independent of reverse of point coordinate indexing.
        /// If true, AddXXXXIndices will reverse normal indices.
        ///</summary>
        public unsafe bool ReverseNewNormals
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.aff (m_nativeData.Native); }
            [param: MarshalAs (UnmanagedType.U1)] set { global::Module1.afo (m_nativeData.Native, value); }
            }

        /// <summary>Test if this polyface construction is currently transformed.
        /// </summary>
        public unsafe bool IsTransformed
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.afh (m_nativeData.Native); }
            }

        /// <summary>Scale from localized points to external coordinates.</summary>
        public unsafe double LocalToWorldScale
            {
            get { return global::Module1.afq (m_nativeData.Native); }
            }

        /// <summary>Scale from external coordinates to localized points.
        ///</summary>
        public unsafe double WorldToLocalScale
            {
            get { return global::Module1.afr (m_nativeData.Native); }
            }

        /// <summary>Test if normals will be accepted.</summary>
        public unsafe bool NeedNormals
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.afa (m_nativeData.Native); }
            }

        /// <summary>Test if parameters will be accepted.</summary>
        public unsafe bool NeedParameters
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.afb (m_nativeData.Native); }
            }

        /// <summary>Clear point, normal, param, color and facet index arrays within the client PolyfaceHeader.
        /// Clear storage within the structure.
        ///</summary>
        public unsafe void Clear ()
            {
            global::Module1.aec (m_nativeData.Native);
            }

        /// <summary>Add a 1-based index.  This does NOT increment the face index
        ///<para>
        /// Any index with absolute value of 0x7fffffff or higher is an "invisible edge" flag.
        ///</para>
        /// </summary>
        public unsafe uint AddSignedOneBasedPointIndex (int signedOneBasedIndex)
            {
            // The sign of the index carries edge visibility, so a 1-based value is used here
            // because zero has no sign and is kept for the terminator.
            return global::Module1.ael (m_nativeData.Native, signedOneBasedIndex);
            }

        /// <summary>Add a 1-based index.  This does NOT increment the face index.
        ///<para>
        /// Any index with absolute value of 0x7fffffff or higher is an "invisible edge" flag.
        ///</para>
        /// </summary>
        public unsafe uint AddSignedOneBasedNormalIndex (int signedOneBasedIndex)
            {
            // AddNormalIndex adds the 1 back, so the value lands in the normal index array as
            // given, sign included, and 0 stays a terminator.
            return AddNormalIndex (unchecked ((uint)(signedOneBasedIndex - 1)));
            }

        /// <summary>Add a 1-based index.  This does NOT increment the face index
        ///<para>
        /// Any index with absolute value of 0x7fffffff or higher is an "invisible edge" flag.
        ///</para>
        /// </summary>
        public unsafe uint AddSignedOneBasedParamIndex (int signedOneBasedIndex)
            {
            // As for normals, the value lands in the parameter index array as given.
            return AddParameterIndex (unchecked ((uint)(signedOneBasedIndex - 1)));
            }

        /// <summary>Add a 1-based index.  This does NOT increment the face index
        ///</summary>
        public unsafe uint AddSignedOneBasedColorIndex (int signedOneBasedIndex)
            {
            // As for normals, the value lands in the color index array as given.
            return AddColorIndex (unchecked ((uint)(signedOneBasedIndex - 1)));
            }

        /// <summary>
        /// Add a zero-based point index. This does NOT increment the face index.
        /// </summary>
        public unsafe uint AddPointIndex (uint zeroBasedIndex, [MarshalAs (UnmanagedType.U1)] bool visible)
            {
            // A false visible flag marks the edge that leaves this vertex as hidden.
            return global::Module1.aeh (m_nativeData.Native, zeroBasedIndex, visible);
            }

        /// <summary>
        /// Add a zero-based normal index.  This does NOT increment the face index
        /// </summary>
        public unsafe uint AddNormalIndex (uint zeroBasedIndex)
            {
            return global::Module1.aei (m_nativeData.Native, zeroBasedIndex);
            }

        /// <summary>
        /// Add a zero-based parameter index.  This does NOT increment the face index
        /// </summary>
        public unsafe uint AddParameterIndex (uint zeroBasedIndex)
            {
            return global::Module1.aej (m_nativeData.Native, zeroBasedIndex);
            }

        /// <summary>
        /// Add a zero-based color index.  re. AddPointIndex
        /// </summary>
        public unsafe uint AddColorIndex (uint zeroBasedIndex)
            {
            return global::Module1.aek (m_nativeData.Native, zeroBasedIndex);
            }

        /// <summary>
        /// Add a terminator (zero) into the point index array
        /// </summary>
        public unsafe uint AddPointIndexTerminator ()
            {
            // A zero in the index array ends the current facet; it must follow the last index of
            // every facet, in each index array that is used.
            return global::Module1.aem (m_nativeData.Native);
            }

        /// <summary>
        /// Add a terminator (zero) into the normal index array.
        /// </summary>
        public unsafe uint AddNormalIndexTerminator ()
            {
            return global::Module1.aen (m_nativeData.Native);
            }

        /// <summary>
        /// Add a terminator (zero) into the parameter index array.
        /// </summary>
        public unsafe uint AddParameterIndexTerminator ()
            {
            return global::Module1.aeo (m_nativeData.Native);
            }

        /// <summary>
        /// Add a terminator (zero) into the color index array.
        /// </summary>
        public unsafe uint AddColorIndexTerminator ()
            {
            return global::Module1.aep (m_nativeData.Native);
            }

        /// <summary>
        ///Get the client mesh from a polyface construction.
        /// </summary>
        public unsafe PolyfaceHeader GetClientMesh ()
            {
            // The returned wrapper refers to the native mesh that this construction fills, so
            // later additions show up in it.
            return new PolyfaceHeader (global::Module1.aeq (m_nativeData.Native));
            }

        /// <summary>
        /// Get the facet options object.
        /// </summary>
        public unsafe FacetOptions GetFacetOptions ()
            {
            // Wraps the construction's own options, so setting properties on the result changes
            // how later geometry is faceted.
            return new FacetOptions (global::Module1.aer (m_nativeData.Native));
            }

        /// <summary>
        /// @description Increment the face index.
        /// </summary>
        public unsafe uint IncrementFaceIndex ()
            {
            return global::Module1.aeb (m_nativeData.Native);
            }

        /// <summary>
        /// @description Add point indices of a triangle
        /// </summary>
        public unsafe uint AddPointIndexTriangle (uint index0, [MarshalAs (UnmanagedType.U1)] bool visible0, uint index1, [MarshalAs (UnmanagedType.U1)] bool visible1, uint index2, [MarshalAs (UnmanagedType.U1)] bool visible2)
            {
            // Adds three zero-based indices in one call, each with the visibility of the edge to
            // the next vertex; the return value comes from the native call unchanged.
            return global::Module1.aes (m_nativeData.Native, index0, visible0, index1, visible1, index2, visible2);
            }

        /// <summary>
        /// @description Add normal indices of a triangle
        /// </summary>
        public unsafe uint AddNormalIndexTriangle (uint index0, uint index1, uint index2)
            {
            return global::Module1.aet (m_nativeData.Native, index0, index1, index2);
            }

        /// <summary>
        /// @description Add parameter indices of a triangle
        /// </summary>
        public unsafe uint AddParameterIndexTriangle (uint index0, uint index1, uint index2)
            {
            return global::Module1.aeu (m_nativeData.Native, index0, index1, index2);
            }

        /// <summary>
        /// @description Add color indices of a triangle
        /// </summary>
        public unsafe uint AddColorIndexTriangle (uint index0, uint index1, uint index2)
            {
            return global::Module1.aev (m_nativeData.Native, index0, index1, index2);
            }

        /// <summary>
        /// @description Add point indices of a quad the visibility flags apply to the edges from this vertex to the next vertex.
        /// </summary>
        public unsafe uint AddPointIndexQuad (uint index0, [MarshalAs (UnmanagedType.U1)] bool visible0, uint index1, [MarshalAs (UnmanagedType.U1)] bool visible1, uint index2, [MarshalAs (UnmanagedType.U1)] bool visible2, uint index3, [MarshalAs (UnmanagedType.U1)] bool visible3)
            {
            // Visibility flag k applies to the edge from vertex k to vertex k+1, wrapping from
            // vertex 3 back to vertex 0.
            return global::Module1.aew (m_nativeData.Native, index0, visible0, index1, visible1, index2, visible2, index3, visible3);
            }

        /// <summary>
        /// @description Add normal indices of a quad
        /// </summary>
        public unsafe uint AddNormalIndexQuad (uint index0, uint index1, uint index2, uint index3)
            {
            return global::Module1.aex (m_nativeData.Native, index0, index1, index2, index3);
            }

        /// <summary>
        /// @description Add parameter indices of a quad
        /// </summary>
        public unsafe uint AddParameterIndexQuad (uint index0, uint index1, uint index2, uint index3)
            {
            return global::Module1.aey (m_nativeData.Native, index0, index1, index2, index3);
            }

        /// <summary>
        /// @description Add color indices of a quad
        /// </summary>
        public unsafe uint AddColorIndexQuad (uint index0, uint index1, uint index2, uint index3)
            {
            return global::Module1.aez (m_nativeData.Native, index0, index1, index2, index3);
            }

        /// <summary>
        /// @description Initialize the construction state and the state stack of a polyface construction object.
        /// </summary>
        public unsafe void InitializeConstructionStateAndStack ()
            {
            global::Module1.afc (m_nativeData.Native); 
            }

        /// <summary>
        /// @description Initialize the construction state of a polyface construction object.
        ///   This does not alter the stack.
        /// </summary>
        public unsafe void InitializeCurrentConstructionState ()
            {
            global::Module1.afd (m_nativeData.Native); 
            }

        /// <summary>Push the current construction state.</summary>
        /// <param name="initializeCurrentState">Whether to initialize the current state.</param>
        public unsafe void PushState ([MarshalAs (UnmanagedType.U1)] bool initializeCurrentState)
            {
            // Each PushState should be matched by a PopState; passing true resets the current
            // state after it is saved.
            global::Module1.afl (m_nativeData.Native, initializeCurrentState); 
            }

        /// <summary>
        /// @description Pop the top state from the stack, restoring the state.
        /// <returns>returns boolean true if the stack was not empty.</returns>
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool PopState ()
            {
            // Returns false, without a restore, when the stack is empty.
            return global::Module1.afm (m_nativeData.Native); 
            }

        /// <summary>
        /// Toggle (reverse the state of) the reverseIndex and reverseNormal flags.
        /// </summary>
        public unsafe void ToggleIndexOrderAndNormalReversal ()
            {
            // Flips both ReverseNewFacetIndexOrder and ReverseNewNormals together, so calling it
            // twice leaves them as they were.
            global::Module1.afp (m_nativeData.Native); 
            }

        /// <summary>
        /// @description Add a polyface to this polyface construction.
        /// </summary>
        public unsafe void Add (PolyfaceHeader source)
            {
            // The source mesh's native pointer is passed without a KeepAlive, so the caller must
            // keep the source referenced until this returns.
            Bentley.PolyfaceHeader* sourceE = source.m_native;
            global::Module1.aft (m_nativeData.Native, sourceE); 
            }

        /// <summary>
        /// @description Add all the facets from a bspline surface.
        /// </summary>
        public unsafe void Add (MSBsplineSurface surface)
            {
            // Same 8-byte offset into the wrapper's native block as used for bspline curves; a
            // null block becomes a null pointer.
            Bentley.MSBsplineSurface* surfacePtr = surface.m_native == null ? (Bentley.MSBsplineSurface*)0 : (Bentley.MSBsplineSurface*)(((IntPtr)surface.m_native) + 8);
            global::Module1.aft (m_nativeData.Native, surfacePtr);
            }

        /// <summary>
        /// @description Add mesh for a swept regular polygon.
        /// </summary>
        /// <param name="sideCount">Number of sides.</param>
        /// <param name="outerRadius">Outer radius of regular polygon.</param>
        /// <param name="bottomZ">Z coordinate of bottom cap.</param>
        /// <param name="topZ">Z coordinate of top cap.</param>
        /// <param name="bottomCap">Should bottom cap be constructed?</param>
        /// <param name="topCap">Should top cap be constructed?</param>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool AddSweptRegularPolygon (uint sideCount, double outerRadius, double bottomZ, double topZ, [MarshalAs (UnmanagedType.U1)] bool bottomCap, [MarshalAs (UnmanagedType.U1)] bool topCap)
            {
            // Returns the native success flag; a false result means no mesh was added.
            return global::Module1.agb (m_nativeData.Native, sideCount, outerRadius, bottomZ, topZ, bottomCap, topCap); 
            }

        /// <summary>
        /// Add a solid primitive.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool AddSolidPrimitive (Bentley.GeometryNET.SolidPrimitive primitive)
            {
            return global::Module1.agj (m_nativeData.Native, primitive.Native); 
            }
        }
    }
