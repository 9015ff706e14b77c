/*
 * Wraps a native facet-options object in a managed class. Each constructor passes its pointer to
 * RegisterNativePointer, and every property and method then forwards to a Module1 routine with
 * m_native as the first argument, so no option value is cached on the managed side.
 * PolyfaceConstruction.GetFacetOptions builds wrappers through the IFacetOptions* constructor.
 * Dispose(bool) calls aki when disposing and otherwise ReleaseNativePointer, which hands m_native
 * and m_marshaller to Module1.iy.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// Options for stroking (converting) bezier curves to polylines, and bezier surfaces into facets.
    /// </summary>
    public partial class FacetOptions : IDisposable
        {
        /// <summary>
        /// Native pointer passed as the first argument to every Module1 call in this class; the
        /// forwarding members use it as is and do not test it for null.
        /// </summary>
        internal unsafe Bentley.IFacetOptions* m_native;
        /// <summary>
        /// Passed to Module1.iy together with m_native when the pointer is released.
        /// </summary>
        unsafe Bentley.ReleaseMarshaller* m_marshaller;
        internal unsafe FacetOptions (Bentley.IFacetOptions* nativeRef)  { RegisterNativePointer (nativeRef); }
        /// <summary>
        /// Takes a raw address, casts it to IFacetOptions* and registers it like the typed
        /// constructor.
        /// </summary>
        internal unsafe FacetOptions (IntPtr nativeP) { RegisterNativePointer ((Bentley.IFacetOptions*) nativeP); }
        /// <summary>
        /// Registers the pointer returned by Module1.ye for the given Bentley.at pointer.
        /// </summary>
        internal unsafe FacetOptions (Bentley.at* nativePtr) { RegisterNativePointer (global::Module1.ye (nativePtr)); }

        /// <summary>
        /// Runs only on the non-disposing path of Dispose(bool), and does nothing when m_native is
        /// null.
        /// </summary>
        private unsafe void ReleaseNativePointer ()
            {
            Bentley.IFacetOptions* native = m_native;
            if (null != native)
                global::Module1.iy (m_marshaller, (Bentley.IRefCounted*) native);
            }

        /// <summary>
        /// Create a new set of facet options.
        /// </summary>
        static public FacetOptions New ()
            {
            return new FacetOptions ();
            }

        /// <summary>
        /// Both accessors return the same m_native pointer.
        /// </summary>
        internal unsafe Bentley.IFacetOptions* GetNativeIFacetOptionsR() { return m_native; }
        internal unsafe Bentley.IFacetOptions* GetNativeIFacetOptionsP () { return m_native; }

        /// <summary>Get the address of the native facet options held by the source.</summary>
        static public unsafe IntPtr DereferenceToNative (FacetOptions source)
            {
            // A null source throws NullReferenceException, and a source whose m_native is null
            // yields IntPtr.Zero.
            IntPtr nativeAddress = new IntPtr (source.m_native);
            return nativeAddress;
            }

        /// <summary>
        /// Each read-write option below pairs a getter routine with a setter routine one letter
        /// earlier in the alphabet, for example aaf reads and aae writes this tolerance.
        /// </summary>
        public unsafe double ChordTolerance
            {
            get { return global::Module1.aaf (m_native); }
            set { global::Module1.aae (m_native, value); }
            }

        public unsafe double MaxEdgeLength
            {
            get { return global::Module1.aah (m_native); }
            set { global::Module1.aag (m_native, value); }
            }

        public unsafe double AngleTolerance
            {
            get { return global::Module1.aaj (m_native); }
            set { global::Module1.aai (m_native, value); }
            }

        public unsafe int MaxPerBezier
            {
            get { return global::Module1.aal (m_native); }
            set { global::Module1.aak (m_native, value); }
            }

        public unsafe int MaxPerFace
            {
            get { return global::Module1.aan (m_native); }
            set { global::Module1.aam (m_native, value); }
            }

        /// <summary>
        /// The boolean options marshal as one-byte values for both the getter's return and the
        /// setter's parameter.
        /// </summary>
        public unsafe bool EdgeHiding
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.aap (m_native); }
            [param: MarshalAs (UnmanagedType.U1)] set { global::Module1.aao (m_native, value); }
            }

        public unsafe bool NormalsRequired
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.aar (m_native); }
            [param: MarshalAs (UnmanagedType.U1)] set { global::Module1.aaq (m_native, value); }
            }

        public unsafe bool ParamsRequired
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.aat (m_native); }
            [param: MarshalAs (UnmanagedType.U1)] set { global::Module1.aas (m_native, value); }
            }

        public unsafe bool VertexColorsRequired
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.aav (m_native); }
            [param: MarshalAs (UnmanagedType.U1)] set { global::Module1.aau (m_native, value); }
            }

        public unsafe int SilhouetteType
            {
            get { return global::Module1.aax (m_native); }
            set { global::Module1.aaw (m_native, value); }
            }

        public unsafe double SilhouetteToleranceDivisor
            {
            get { return global::Module1.aaz (m_native); }
            set { global::Module1.aay (m_native, value); }
            }

        public unsafe int CurvedSurfaceMaxPerFace
            {
            get { return global::Module1.abb (m_native); }
            set { global::Module1.aba (m_native, value); }
            }

        public unsafe bool CombineFacets
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.abd (m_native); }
            [param: MarshalAs (UnmanagedType.U1)] set { global::Module1.abc (m_native, value); }
            }

        public unsafe bool ConvexFacetsRequired
            {
            [return: MarshalAs (UnmanagedType.U1)] get { return global::Module1.abf (m_native); }
            [param: MarshalAs (UnmanagedType.U1)] set { global::Module1.abe (m_native, value); }
            }

        /// <summary>
        /// Read-only; the int from abg is cast without a range check, so a value outside
        /// FacetParamMode comes back as an unnamed enum value.
        /// </summary>
        public unsafe FacetParamMode ParamMode
            {
            get { return (FacetParamMode) global::Module1.abg (m_native); }
            }

        public unsafe double ParamDistanceScale
            {
            get { return global::Module1.abi (m_native); }
            set { global::Module1.abh (m_native, value); }
            }

        public unsafe double ToleranceDistanceScale
            {
            get { return global::Module1.abk (m_native); }
            set { global::Module1.abj (m_native, value); }
            }

        /// <summary>Set all values to their default values.</summary>
        public unsafe void SetDefaults ()
            {
            // Resets every option through one native call, replacing all values set through the
            // properties above.
            global::Module1.abl (m_native);
            }

        /// <summary>Set the default curve discretizations.</summary>
        public unsafe void SetCurveDefaultsDefaults ()
            {
            global::Module1.abm (m_native);
            }

        /// <summary>
        /// Compute stroke count for a bspline curve in parametric space of the curve.
        /// </summary>
        public unsafe uint BsplineCurveStrokeCount(MSBsplineCurve curve)
            {
            // When the curve has a native object, the address 8 bytes past it is passed. When it
            // has none, a null pointer is passed.
            Bentley.MSBsplineCurve* curvePtr = curve.m_native == null ? (Bentley.MSBsplineCurve*)0 : (Bentley.MSBsplineCurve*)(((IntPtr)curve.m_native) + 8);

            uint val = global::Module1.abr (m_native, curvePtr);

            // Keeps the curve reachable until abr has returned, so its native object cannot be
            // finalized while the call uses it.
            System.GC.KeepAlive (curve);
            return val;
            }
        /// <summary>Releases all resources used by this <see cref="FacetOptions" />.</summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Only the disposing path calls aki. The other path releases the pointer through
            // ReleaseNativePointer.
            if (disposing)
                aki();
            else
                ReleaseNativePointer();
            }

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
            {
            this.Dispose (true);
            // Called after Dispose(true) so the runtime skips finalization for an object already
            // released.
            GC.SuppressFinalize (this);
            }
        }
    }
