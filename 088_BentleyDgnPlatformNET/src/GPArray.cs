using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// GPArray wraps the C++ graphics point array object.
    /// </summary>
    public class GPArray : IDisposable
    {
        unsafe Bentley.GPArray* m_native;
        object m_container;
        /// <summary>
        /// Only when this flag is true does disposal release the native array; borrowed peers leave
        /// their memory to their owner.
        /// </summary>
        bool m_requiresDrop;

        //  Exposes the underlying C++ object.
        internal static unsafe Bentley.GPArray* GetNativeGPArrayP(GPArray managed, [MarshalAs(UnmanagedType.U1)] bool allowNull) { if (null == managed && allowNull) return null; return managed.m_native; }

        // Construct a GPArray
        public unsafe GPArray()
        {
            // An array created here belongs to this wrapper, so disposal releases it.
            m_native = Module1.gjf();
            m_container = null;
            m_requiresDrop = true;
        }

        //  Wrap an existing peer object.
        //  Only called by C++. 
        //  Ownership management is controlled by the owner of the peer.
        //  It is considered unmanaged memory by this object.
        internal unsafe GPArray(Bentley.GPArray* peer, [MarshalAs(UnmanagedType.U1)] bool requiresDrop)
        {
            m_native = peer;
            m_container = null;
            m_requiresDrop = requiresDrop;
        }

        //  Only called by C++.
        internal unsafe GPArray(Bentley.GPArray* peer, object container)
        {
            m_native = peer;
            m_container = container;
            // A peer that comes with a container is owned by that container and is never released
            // here; a peer with no container is released.
            m_requiresDrop = (null == container);
        }
        /// <summary>
        /// Both dispose paths make the same release call; the flag alone decides whether anything
        /// is freed.
        /// </summary>
        private void OnDisposingManaged()
        {
            if (m_requiresDrop)
            {
                unsafe
                {
                    Module1.hnj(m_native);
                    m_native = null;
                }
                m_requiresDrop = false;
            }
        }
        private void OnDisposingUnmanaged()
        {
            if (m_requiresDrop)
            {
                unsafe
                {
                    Module1.hnj(m_native);
                }
            }
        }

        public unsafe int Count
        {
            get
            {
                return Module1.hni(m_native);
            }
        }

        //! remove all entries.
        public unsafe void Empty()
        {
            Module1.hnh(m_native);
        }

        //! Empty this entire structure
        public unsafe void EmptyAll()
        {
            Module1.hng(m_native);
        }

        //! Computes the total length of this array's contents.
        public unsafe double Length()
        {
            return (double)Module1.hnf(m_native);
        }

        //! Stroke all curved primitives
        public unsafe void Stroke(double tolerance)
        {
            Module1.hnb(m_native, tolerance);
        }

        //! copy the contents of the source graphics point array.
        //! @param source The structure to copy from.
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CopyContentsOf(GPArray source)
        {
            Bentley.GPArray* _source;
            // A null source is passed on as a null pointer rather than rejected; the native result
            // reports what happened.
            if (source == null)
                _source = null;
            else
                _source = source.m_native;


            bool _result = (bool)Module1.hmz(m_native, _source);
            // Keeps the source wrapper reachable until the native copy has finished reading from
            // its array.
            GC.KeepAlive(source);
            return _result;
        }

        //! append graphics points from another structure.
        //! @param source The structure to copy from.
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Append(GPArray source)
        {
            Bentley.GPArray* _source;
            if (source == null)
                _source = null;
            else
                _source = source.m_native;


            // The result of the native append is returned unchanged; a null source reaches native
            // code as a null pointer.
            bool _result = (bool)Module1.hmy(m_native, _source);
            GC.KeepAlive(source);
            return _result;
        }

        //! Add the gpa for a complete curvevector to this.
        public unsafe BentleyStatus Add(Bentley.GeometryNET.CurveVector curves)
        {
            // The false argument disallows null, so a null curve vector is refused during
            // unwrapping rather than passed to native code.
            Bentley.CurveVector* _curves = Convert.UnWrapCurveVector(curves, false);
            Bentley.DgnPlatformNET.BentleyStatus _result = Module1.hmv(m_native, _curves, false);
            GC.KeepAlive(curves);
            return (BentleyStatus)_result;
        }

        //! Add the gpa for a complete curve to this.
        public unsafe void Add(Bentley.GeometryNET.MSBsplineCurve curve)
        {
            // The false argument disallows null, so a null curve is refused during unwrapping.
            Bentley.MSBsplineCurve* _curve = Convert.UnWrapMSBsplineCurve(curve, false);
            Module1.hmv(m_native, _curve);
            GC.KeepAlive(curve);
        }

        public unsafe void MarkBreak()
        {
            Module1.hmx(m_native);
        }

        public unsafe void MarkMajorBreak()
        {
            Module1.hmw(m_native);
        }

        //! Query curve type for gpa index.
        public unsafe GPCurveType GetCurveType(int index)
        {
            // The index goes to native code without any range check here.
            return (GPCurveType)Module1.hmp(m_native, index);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsMajorBreak(int index)
        {
            // The index goes to native code without any range check here.
            bool _result = (bool)Module1.hmo(m_native, index);
            return _result;
        }
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                OnDisposingManaged();
            }
            else
            {
                OnDisposingUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after explicit disposal prevents a second release of an
            // owned array.
            GC.SuppressFinalize(this);
        }
    }
}
