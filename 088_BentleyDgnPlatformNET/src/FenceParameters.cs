using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.Exceptions;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Wraps native fence parameters owned by the peer's owner; a marshaller is obtained at
    /// construction.
    /// </summary>
    public class FenceParameters : IDisposable
    {
        unsafe Bentley.DgnPlatform.FenceParams* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        //  Exposes the underlying C++ object.
        internal static unsafe Bentley.DgnPlatform.FenceParams* GetNativeFenceParamsP(FenceParameters managed, [MarshalAs(UnmanagedType.U1)] bool allowNull) { if (null == managed) { if (allowNull) return null; throw ThrowingPolicy.Apply(new DgnPlatformNetException("FenceParameters")); } return managed.m_native; }
        internal unsafe Bentley.DgnPlatform.FenceParams* GetNativeP() { return m_native; }

        //  Wraps an existing peer object.
        //  Only called by C++
        //  Ownership management is controlled by the owner of the peer.
        //  It is considered unmanaged memory by this object.
        internal unsafe FenceParameters(Bentley.DgnPlatform.FenceParams* peer)
        {
            m_native = peer;
            // The marshaller is obtained when the wrapper is created and kept with the peer.
            m_marshaller = Module1.djv();
        }

        /// <summary>
        /// Gets or sets the clip mode. Default is FenceClipMode.None.
        /// </summary>
        public unsafe FenceClipMode ClipMode
        {
            get
            {
                return (FenceClipMode)Module1.hmf(m_native);
            }
            set
            {
                // Casts straight to the native enum, so the numeric values of the two enums must
                // stay in step.
                Module1.hme(m_native, (Bentley.DgnPlatform.FenceClipMode)value);
            }
        }

        /// <summary>
        /// Returns whether the camera is on. Defaults to false unless SetViewParameters is called.
        /// </summary>
        public unsafe bool IsCameraOn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ((bool)Module1.hmd(m_native));
            }
        }

        /// <summary>
        /// Gets the focal length of FenceParameters, which are determined by the camera.
        /// </summary>
        public unsafe double FocalLength
        {
            get
            {
                return (double)Module1.hmc(m_native);
            }
        }

        /// <summary>
        /// Gets whether there are new overlaps. Queries/identifies new regions created by the fence intersected with an existing fence, for example.
        /// </summary>
        public unsafe bool HasOverlaps
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return ((bool)Module1.hmb(m_native));
            }
        }

        /// <summary>
        /// Helper method for setting camera parameters. 
        /// </summary>
        /// <param name="viewport">Frustum Corners=(arraysize 4, as rbq, rtq, ltq, lbq), Camera Position = (as eyePoint)
        /// Camera Offset = (as distanceToTarget), Is Perspective? (as isCameraOn).</param>
        public unsafe void SetViewParameters(Viewport viewport)
        {
            Module1.hma(m_native, viewport.GetNativeP());
            // Keeps the viewport wrapper reachable while native code copies its camera and frustum
            // data.
            GC.KeepAlive(viewport);
        }

        /// <summary>
        /// Sets the DgnModelRef that provides a coordinate system for the fence. This controls the fence view displayed and 
        /// also the elements that are processed when the fence is passed to ElementIterator.
        /// </summary>
        public unsafe void SetModelRef(DgnModelRef modelRef)
        {
            Bentley.DgnPlatform.DgnModelRef* _modelRef;
            // Passing false disallows null, so a null modelRef throws ArgumentNullException before
            // native code runs.
            _modelRef = DgnModelRef.GetNativeDgnModelRefP(modelRef, false);
            Module1.hlz(m_native, _modelRef);
            GC.KeepAlive(modelRef);
        }

        /// <summary>
        /// Set to report active overlaps.
        /// </summary>
        /// <param name="mode">If true, return overlaps, if false (the default), overlaps will not be calculated.</param>
        public unsafe void SetOverlapMode([MarshalAs(UnmanagedType.U1)] bool mode)
        {
            // Overlaps are calculated only after this is set to true; HasOverlaps is meaningful
            // only then.
            Module1.hly(m_native, mode);
        }
        public unsafe void SetLocateInteriors(Bentley.DgnPlatform.LocateSurfacesPref locatePref)
        {
            Module1.hlw(m_native, locatePref);
        }

        /// <summary>
        /// Gets the DgnModelRef that provides a coordinate system for the fence. 
        /// </summary>
        public unsafe DgnModelRef GetModelRef()
        {
            return Convert.DgnModelRefToManaged(Module1.hls(m_native));
        }

        /// <summary>
        /// Gets the Viewport from the view parameters set in the structure.
        /// </summary>
        public unsafe Viewport GetViewport()
        {
            // Passing this object as the owner ties the returned viewport wrapper to these
            // parameters.
            return Convert.ViewportToManaged(Module1.hlr(m_native), this);
        }

        /// <summary>
        /// Returns whether the fence parameters can find overlaps. 
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AllowOverlaps()
        {
            return ((bool)Module1.hlo(m_native));
        }

        /// <summary>
        /// Constructs a new clip primitive from the given model ref.
        /// </summary>
        /// <param name="modelRef">The model with which to associate this clip primitive.</param>
        public unsafe StatusInt SetToModelRef(DgnModelRef modelRef)
        {
            StatusInt _result;

            Bentley.DgnPlatform.DgnModelRef* _modelRef;
            _modelRef = DgnModelRef.GetNativeDgnModelRefP(modelRef, false);
            // The native status is copied into a StatusInt; a null model has already thrown one
            // line earlier.
            _result.m_status = Module1.hln(m_native, _modelRef);
            GC.KeepAlive(modelRef);

            return _result;
        }

        /// <summary>
        /// Not supported; always returns BentleyStatus.Error.
        /// </summary>
        public BentleyStatus BuildAgenda(ElementAgenda agenda, DgnModelRef[] models)
        {
            // Does not look at its arguments and makes no change to the agenda.
            return BentleyStatus.Error;
        }


        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Explicit disposal and finalization use different native calls, so the two paths must
            // not be swapped.
            if (disposing)
            {
                unsafe
                {
                    Module1.hkn(m_native);
                }
            }
            else
            {
                unsafe
                {
                    Module1.hkp(m_native);
                }
            }
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

    }

    /// <summary>
    /// Wraps a level-iteration argument that C++ supplies; it is valid only for the duration of the
    /// callback that receives it.
    /// </summary>
    public class EachLevelArgument
    {
        unsafe Bentley.DgnPlatform.EachLevelArg* m_native;

        //  Exposes the underlying C++ object.
        internal unsafe Bentley.DgnPlatform.EachLevelArg* GetNativeP() { return m_native; }

        //  Wraps an existing peer object.
        //  Only called by C++.
        internal unsafe EachLevelArgument(Bentley.DgnPlatform.EachLevelArg* peer)
        {
            m_native = peer;
        }
        /// <summary>
        /// Returns flags identifying what state information the callback may set - property(s) currently being iterated.
        /// </summary>
        public virtual unsafe PropertyCallbackFlags PropertyFlags
        {
            get
            {
                // Reads the flags through the shared base argument, which relies on the level
                // argument starting with that base layout.
                return (PropertyCallbackFlags)Module1.esh((Bentley.DgnPlatform.EachPropertyBaseArg*)m_native);
            }
        }

        /// <summary>
        /// Gets or sets the level id of the item at which iteration has been stopped. Must be valid when callback is invoked.
        /// </summary>
        public unsafe LevelId StoredValue
        {
            get
            {
                LevelId _result;
                // The native level id is copied into a new LevelId value, so changing the returned
                // struct does not write back.
                uint _result1 = (uint)Module1.lpu(m_native);
                _result = new LevelId();
                _result.m_levelId = _result1;
                return _result;
            }
            set
            {
                LevelId _value = value;
                // Only the raw id is passed to native code; the value must be a valid level while
                // the callback runs.
                Module1.lpt(m_native, _value.m_levelId);
            }
        }

        /// <summary>
        /// Gets the effective(stored override resolved) level id of the item at which iteration has been stopped.
        /// </summary>
        public unsafe LevelId EffectiveValue
        {
            get
            {
                LevelId _result;
                uint _result1 = (uint)Module1.lps(m_native);
                _result = new LevelId();
                _result.m_levelId = _result1;
                return _result;
            }
        }
    }

    public class EachColorArgument
    {
        unsafe Bentley.DgnPlatform.EachColorArg* m_native;

        //  Exposes the underlying C++ object.
        internal unsafe Bentley.DgnPlatform.EachColorArg* GetNativeP() { return m_native; }

        //  Wraps an existing peer object.
        //  Only called by C++.
        internal unsafe EachColorArgument(Bentley.DgnPlatform.EachColorArg* peer)
        {
            m_native = peer;
        }
        /// <summary>
        /// Returns flags identifying what state information the callback may set - property(s) currently being iterated.
        /// </summary>
        public virtual unsafe PropertyCallbackFlags PropertyFlags
        {
            get
            {
                // Reads the flags through the shared base argument, which relies on the color
                // argument starting with that base layout.
                return (PropertyCallbackFlags)Module1.esh((Bentley.DgnPlatform.EachPropertyBaseArg*)m_native);
            }
        }

        /// <summary>
        /// Gets or sets the color index of the item at which iteration has been stopped. Must be valid when callback is invoked.
        /// </summary>
        public unsafe uint StoredValue
        {
            get
            {
                return (uint)Module1.esg(m_native);
            }
            set
            {
                // The color index is passed through unchecked and must be valid while the callback
                // runs.
                Module1.lpr(m_native, value);
            }
        }

        /// <summary>
        /// Gets the effective(stored override resolved) color id of the item at which iteration has been stopped.
        /// </summary>
        public unsafe uint EffectiveValue
        {
            get
            {
                return (uint)Module1.lpq(m_native);
            }
        }
    }


}
