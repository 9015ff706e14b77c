using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using RgbFactor = Bentley.GeometryNET.RgbFactor;
    /// <summary>
    /// A renderer light.
    /// </summary>
    public partial class Light : IDisposable
        {
        #region Enums
        /// <summary>
        /// Types of lights supported in the renderer.
        /// </summary>
        // @bsienum
        public enum LightType
            {
            /// <summary>
            /// Multiplier to the brightness and material parameters of all elements
            /// that are illuminated by one or more lights in the scene.
            /// </summary>
            Brightness = -6,

            /// <summary>
            /// Adds the luminance from each element's glow property to that element's
            /// self illumination. How glow is interpreted and used beyond this is not defined.
            /// </summary>
            MaterialGlow = -5,

            /// <summary>
            /// Not a true light - used to aid placement of a sky dome light.
            /// </summary>
            SkyDome = -4,

            /// <summary>
            /// Not a true light - used to aid placement of a solar light.
            /// </summary>
            Solar = -3,

            /// <summary>
            /// Not a true light - used to aid placement of a flash light.
            /// </summary>
            Flash = -2,

            /// <summary>
            /// Ambient light.
            /// </summary>
            Ambient = -1,

            /// <summary>
            /// No light type defined.
            /// </summary>
            Invalid = 0,

            /// <summary>
            /// A distant light - could be used as a model override for the solar light.
            /// </summary>
            Distant = 1,

            /// <summary>
            /// A point light - as for a torch bulb or lamp.
            /// </summary>
            Point = 2,

            /// <summary>
            /// A spotlight.
            /// </summary>
            Spot = 3,

            /// <summary>
            /// A planar light shape.
            /// </summary>
            Area = 4,

            /// <summary>
            /// A "window" opening which contributes light from outside like a skylight.
            /// </summary>
            SkyOpening = 5,

            /// <summary>
            /// A distant light which replaces the solar light defined by the attached background
            /// map (GrndBckg/SkyBox). If present in a scene, an environment map will be ignored.
            /// </summary>
            ModelDistant = 6
            }
        #endregion

        #region Private Members
        /// <summary>
        /// This native light is reached through the unshown InitializePeer, and every property
        /// dereferences it. An instance made with the protected parameterless constructor has no
        /// peer until one is assigned.
        /// </summary>
        private unsafe Bentley.DgnPlatform.Light* /*LightP*/ m_native;
        private Object/*ContainerObject*/ m_container;
        private unsafe ReleaseMarshaller* m_marshaller;
        #endregion

        #region GetNative Functions
        /// <summary>
        /// Internal only, so external callers cannot wrap arbitrary native pointers.
        /// </summary>
        internal unsafe Light (Bentley.DgnPlatform.Light* peer, Object containerObject)
            {
            InitializePeer(peer, containerObject);
            }
        #endregion

        #region Protected Properties, Methods, etc.
        /// <summary>
        /// Protected parameterless-constructor
        /// </summary>
        // @bsimethod
        protected Light ()
            {
            }

        /// <summary>
        /// Gets the unmanaged native BeLightP from this Light.
        /// </summary>
        protected unsafe Bentley.DgnPlatform.Light* GetNativeP ()
            {
            return m_native;
            }
        #endregion

        #region Public Properties, Methods, etc.
        /// <summary>
        /// The native value is cast to LightType, so a value outside the defined enum members is
        /// returned as an unnamed LightType.
        /// </summary>
        public unsafe LightType Type { get { return (LightType)global::Module1.isz(this.m_native); } }
        public unsafe Double Intensity
            {
            get { return global::Module1.isy(this.m_native); }
            set { global::Module1.isx(this.m_native, value); }
            }
        public unsafe Boolean IsEnabled
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return global::Module1.isw(this.m_native); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { global::Module1.isv(this.m_native, value); }
            }
        /// <summary>
        /// Read-only here. SkyDomeLight adds its own setter by hiding this member.
        /// </summary>
        public unsafe Boolean CastsShadows { [return: MarshalAs(UnmanagedType.U1)] get { return global::Module1.isj(this.m_native); } }
        public unsafe Double Brightness
            {
            get { return global::Module1.isu(this.m_native); }
            set { global::Module1.ist(this.m_native, value); }
            }
        public unsafe UInt32 TemperatureInKelvin
            {
            get { return global::Module1.iss(this.m_native); }
            set { global::Module1.isr(this.m_native, value); }
            }
        public unsafe UInt32 ShadowSamples
            {
            get { return global::Module1.isq(this.m_native); }
            set { global::Module1.isp(this.m_native, value); }
            }
        public unsafe ShadowQuality ShadowQuality
            {
            get { return (ShadowQuality)global::Module1.isi(this.m_native); }
            set { global::Module1.ish(this.m_native, (global::Bentley.DgnPlatform.Light.ShadowQuality)value); }
            }
        /// <summary>
        /// Returns a copy of the colour, and Light itself exposes no setter for it.
        /// </summary>
        public unsafe RgbFactor Color { get { return Convert.RgbFactorToManaged(global::Module1.isl(this.m_native)); } }
        /// <summary>
        /// The source is dereferenced without a null check, so passing null throws
        /// NullReferenceException. KeepAlive stops the source from being collected while the native
        /// copy reads its memory.
        /// </summary>
        public unsafe void Copy(Light source)
            {
            global::Module1.ism(this.m_native, (global::Bentley.DgnPlatform.Light*)source.m_native);
            System.GC.KeepAlive(source);
            }
        /// <summary>
        /// A null other throws because its m_native is read directly. testPersistedOnly is
        /// forwarded to the native comparison unchanged.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe Boolean Equals(Light other, [MarshalAs(UnmanagedType.U1)] Boolean testPersistedOnly)
            {
            Boolean isEqual;
            Bentley.DgnPlatform.Light* otherNative = other.m_native;
            isEqual = global::Module1.isn(this.m_native, otherNative, testPersistedOnly);
            // KeepAlive holds other alive until the native compare returns, since only its raw
            // pointer was passed.
            System.GC.KeepAlive(other);
            return isEqual;
            }
        public unsafe void InitDefaults()
            {
            global::Module1.iso(this.m_native);
            }
        /// <summary>
        /// Get the number of light samples associated with a ShadowQuality setting.
        /// </summary>
        public static UInt32 GetSamplesFromShadowQuality(ShadowQuality quality)
            {
            // The managed enum is cast to the native enum by numeric value.
            return global::Module1.isg((global::Bentley.DgnPlatform.Light.ShadowQuality)quality);
            }
        /// <summary>
        /// Get the ShadowQuality setting that maps to a number of light samples.
        /// </summary>
        public static ShadowQuality GetShadowQualityFromSamples(UInt32 samples)
            {
            return (ShadowQuality)global::Module1.isf(samples);
            }
        /// <summary>
        /// The attribute lets corrupted-state exceptions raised during native cleanup be caught in
        /// this path. Explicit disposal and finalization use different release routines.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                this.ona();
            else
                this.onb();
            }

        /// <summary>
        /// Finalization is suppressed after explicit disposal, so the release runs only once
        /// through this path.
        /// </summary>
        public void Dispose ()
            {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            }
        #endregion
        }
    }
