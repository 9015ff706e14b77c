using System;
using System.Collections.Generic;
using Bentley.GeometryNET.Common;
using Bentley.GeometryNET.Internal;

namespace Bentley.GeometryNET
    {
    public partial class PolyfaceHeader
        {
        /// <summary>An empty mesh.</summary>
        public unsafe PolyfaceHeader ()
            {
            m_native = global::Module1.PolyfaceHeader_New ();
            m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
            }

        /// <summary>Wraps an existing native mesh, holding a reference to it.</summary>
        internal unsafe PolyfaceHeader (NORLANIAPolyfaceHeader* native)
            {
            Bentley.NativeHeap.AddRef (native);
            m_native = native;
            m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
            }

        ~PolyfaceHeader ()
            {
            Dispose (false);
            }

        private unsafe void ReleaseManagedResources ()
            {
            ReleaseUnmanagedResources ();
            m_native = null;
            }
        }

    public partial class PolyfaceVisitor
        {
        /// <summary>Holds a new reference to the native visitor.</summary>
        private unsafe void RegisterNativePointer (NORLANIAPolyfaceVisitor* native)
            {
            Bentley.NativeHeap.AddRef (native);
            m_native = native;
            m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
            }

        ~PolyfaceVisitor ()
            {
            Dispose (false);
            }

        private unsafe void ReleaseManagedResources ()
            {
            ReleaseUnmanagedResources ();
            m_native = null;
            }
        }

    public partial class FacetOptions
        {
        /// <summary>Options with default values.</summary>
        public unsafe FacetOptions ()
            {
            Bentley.IFacetOptions* native = global::Module1.FacetOptions_New ();
            RegisterNativePointer (native);
            Bentley.NativeHeap.Release (native);
            }

        ~FacetOptions ()
            {
            Dispose (false);
            }

        /// <summary>Holds a new reference to the native options.</summary>
        private unsafe void RegisterNativePointer (Bentley.IFacetOptions* native)
            {
            Bentley.NativeHeap.AddRef (native);
            m_native = native;
            m_marshaller = BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
            }

        private unsafe void aki ()
            {
            ReleaseNativePointer ();
            m_native = null;
            }

        public void SetNormalsRequired (bool value) { NormalsRequired = value; }
        public bool GetNormalsRequired () { return NormalsRequired; }
        public void SetParamsRequired (bool value) { ParamsRequired = value; }
        public bool GetParamsRequired () { return ParamsRequired; }
        public unsafe void SetColorTablePresent (bool value) { global::Module1.FacetOptions_SetColorTablePresent (m_native, value); }
        public unsafe bool GetColorTablePresent () { return global::Module1.FacetOptions_GetColorTablePresent (m_native); }
        }

    public partial class PolyfaceConstruction
        {
        /// <summary>A construction that fills a new, empty mesh under the given options.</summary>
        public unsafe PolyfaceConstruction (FacetOptions options)
            {
            m_nativeData = new Bentley.Dgn.PolyfaceConstructionHolder (global::Module1.PolyfaceConstruction_New (null == options ? null : options.m_native));
            GC.KeepAlive (options);
            }

        // Each FindOrAdd returns the zero-based index of the value in the mesh's array, adding it
        // when no equal value is there yet.
        public unsafe uint FindOrAddPoint (ref DPoint3d point)
            {
            Bentley.DPoint3d xyz = new Bentley.DPoint3d { x = point.X, y = point.Y, z = point.Z };
            return global::Module1.PolyfaceConstruction_FindOrAddPoint (m_nativeData.Native, &xyz);
            }

        public unsafe uint FindOrAddNormal (ref DVector3d normal)
            {
            Bentley.DVec3d xyz = new Bentley.DVec3d { x = normal.X, y = normal.Y, z = normal.Z };
            return global::Module1.PolyfaceConstruction_FindOrAddNormal (m_nativeData.Native, &xyz);
            }

        public unsafe uint FindOrAddParameter (ref DPoint2d param)
            {
            Bentley.DPoint2d uv = new Bentley.DPoint2d { x = param.X, y = param.Y };
            return global::Module1.PolyfaceConstruction_FindOrAddParam (m_nativeData.Native, &uv);
            }

        public unsafe uint FindOrAddDoubleColor (ref RgbFactor color)
            {
            Bentley.RgbFactor rgb = new Bentley.RgbFactor { red = color.Red, green = color.Green, blue = color.Blue };
            return global::Module1.PolyfaceConstruction_FindOrAddDoubleColor (m_nativeData.Native, &rgb);
            }
        }

    /// <summary>
    /// An indexed mesh of the common geometry interfaces: data and signed one-based index arrays,
    /// kept as a native mesh.
    /// </summary>
    public class IndexedMesh : PolyfaceHeader, IIndexedMesh, IIndexedMeshConstruction
        {
        private List<DPoint3d> m_coords = new List<DPoint3d> ();
        private List<DPoint2d> m_params = new List<DPoint2d> ();
        private List<DVector3d> m_normals = new List<DVector3d> ();
        private List<DVector3d> m_colors = new List<DVector3d> ();
        private List<int> m_coordIndex = new List<int> (), m_paramIndex = new List<int> (), m_normalIndex = new List<int> (), m_colorIndex = new List<int> ();

        public virtual void DispatchToDDHandler (AbstractDDHandler handler) { handler.DDHandle ((IIndexedMesh)this); }
        public override IGeometry AsIGeometry { get { return this; } }

        public virtual int GetCoordCount () { return m_coords.Count; }
        public virtual IEnumerable<DPoint3d> Coords () { return m_coords; }
        public virtual int GetCoordIndexCount () { return m_coordIndex.Count; }
        public virtual IEnumerable<int> CoordIndexs () { return m_coordIndex; }
        public virtual int GetParamCount () { return m_params.Count; }
        public virtual IEnumerable<DPoint2d> Params () { return m_params; }
        public virtual int GetParamIndexCount () { return m_paramIndex.Count; }
        public virtual IEnumerable<int> ParamIndexs () { return m_paramIndex; }
        public virtual int GetNormalCount () { return m_normals.Count; }
        public virtual IEnumerable<DVector3d> Normals () { return m_normals; }
        public virtual int GetNormalIndexCount () { return m_normalIndex.Count; }
        public virtual IEnumerable<int> NormalIndexs () { return m_normalIndex; }
        public virtual int GetColorCount () { return m_colors.Count; }
        public virtual IEnumerable<DVector3d> Colors () { return m_colors; }
        public virtual int GetColorIndexCount () { return m_colorIndex.Count; }
        public virtual IEnumerable<int> ColorIndexs () { return m_colorIndex; }

        public virtual bool AddCoord (DPoint3d xyz) { m_coords.Add (xyz); return true; }
        public virtual bool AddCoordIndex (int coordIndex) { m_coordIndex.Add (coordIndex); return true; }
        public virtual bool AddParam (DPoint2d uv) { m_params.Add (uv); return true; }
        public virtual bool AddParamIndex (int paramIndex) { m_paramIndex.Add (paramIndex); return true; }
        public virtual bool AddNormal (DVector3d normal) { m_normals.Add (normal); return true; }
        public virtual bool AddNormalIndex (int normalIndex) { m_normalIndex.Add (normalIndex); return true; }
        public virtual bool AddColor (DVector3d color) { m_colors.Add (color); return true; }
        public virtual bool AddColorIndex (int colorIndex) { m_colorIndex.Add (colorIndex); return true; }

        /// <summary>Copies the arrays into the native mesh; every index must name an entry of its array.</summary>
        public virtual unsafe bool ValidateConstruction ()
            {
            if (!ValidIndices (m_coordIndex, m_coords.Count) || !ValidIndices (m_paramIndex, m_params.Count)
                || !ValidIndices (m_normalIndex, m_normals.Count) || !ValidIndices (m_colorIndex, m_colors.Count))
                return false;
            Point = m_coords;
            Parameter = m_params;
            Normal = m_normals;
            DoubleColorAsDVector3d = m_colors;
            NativeCalls.CopyToNative (m_coordIndex, (Bentley.Bstdcxx.Int32Vector*)NORLANIAPolyfaceVectorsMarshaler.GetPointIndexOfPolyface (m_native));
            NativeCalls.CopyToNative (m_paramIndex, (Bentley.Bstdcxx.Int32Vector*)NORLANIAPolyfaceVectorsMarshaler.GetParamIndexOfPolyface (m_native));
            NativeCalls.CopyToNative (m_normalIndex, (Bentley.Bstdcxx.Int32Vector*)NORLANIAPolyfaceVectorsMarshaler.GetNormalIndexOfPolyface (m_native));
            NativeCalls.CopyToNative (m_colorIndex, (Bentley.Bstdcxx.Int32Vector*)NORLANIAPolyfaceVectorsMarshaler.GetColorIndexOfPolyface (m_native));
            return true;
            }

        private static bool ValidIndices (List<int> indices, int count)
            {
            return indices.TrueForAll (i => Math.Abs (i) <= count);
            }
        }
    }

namespace Bentley.Dgn
    {
    internal partial class PolyfaceConstructionHolder
        {
        /// <summary>Takes over the caller's reference to the native construction.</summary>
        internal unsafe PolyfaceConstructionHolder (IPolyfaceConstruction* native)
            {
            m_native = native;
            m_marshaller = Bentley.GeometryNET.Internal.BSIJNI.ReleaseMarshaller_GetStaticMarshaller ();
            }

        ~PolyfaceConstructionHolder ()
            {
            Dispose (false);
            }

        private unsafe void akm ()
            {
            ReleaseNativePointer ();
            m_native = null;
            m_marshaller = null;
            }
        }
    }
