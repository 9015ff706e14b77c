/*
 * Wraps a native VueSettings object so managed code can read and write its render options as
 * properties. The class holds a raw pointer to the native object. Every property accessor forwards
 * straight to a matching NativeMethods getter or setter on that pointer, converting enum types
 * only by a cast. Each accessor then calls GC.KeepAlive so the wrapper stays reachable until the
 * native call has returned. Clone and Equals work on the native pointers of two wrappers at once,
 * and SetDefaultSettings first turns a DgnFile into its native pointer. Dispose releases through
 * ReleaseManagedAndNativeResources or ReleaseNativeResources, depending on whether it was called
 * explicitly.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    public unsafe partial class VueSettings : IDisposable
        {
        /// <summary>
        /// Raw pointer to the native settings object that every accessor reads and writes. No
        /// accessor here checks it for null, so each property depends on it having been set when
        /// the wrapper was built.
        /// </summary>
        private unsafe Bentley.DgnPlatform.VueSettings* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Exposes the raw pointer to other code in this assembly. The pointer is only usable while
        /// this wrapper is alive, so a caller that holds it across a native call must keep the
        /// wrapper reachable itself, for example with GC.KeepAlive as the accessors below do.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.VueSettings* GetNativeP()
            {
            return m_native;
            }
        /// <summary>
        /// Like every property in this class, this is a plain pass-through: the getter reads the
        /// native value and the setter writes it, with nothing cached on the managed side. A change
        /// made through another wrapper over the same native pointer therefore shows on the next
        /// read here.
        /// </summary>
        public bool DoShadows
        {
            // Marshals the bool as a single byte, the width of a C++ bool, rather than the
            // four-byte Win32 BOOL that is the default for bool.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The result goes into a local so that GC.KeepAlive can run after the native call
                // and before the return. Writing "return NativeMethods..." directly would leave no
                // place for the keep-alive after the call.
                bool ret;
                ret = NativeMethods.VueSettings_GetDoShadows(m_native);
                // Without this, the JIT may treat "this" as dead once m_native has been loaded,
                // and the collector could then finalize the wrapper and release the native object
                // while the call is still reading it.
                GC.KeepAlive(this);
                return ret;
            }
            // Uses the same one-byte marshalling for the incoming value.
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoShadows(m_native, value);
                // Comes after the write for the same reason as in the getter: the native object
                // must outlive the setter's call.
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Writes only this flag. The bounce count is the separate ReflectDepth property, and this
        /// setter does not touch it.
        /// </summary>
        public bool DoReflections
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoReflections(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoReflections(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool DoTransparency
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoTransparency(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoTransparency(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Only the on/off state crosses here. InterocularDistance and ConvergenceDistance are
        /// written through their own setters and are neither cleared nor checked when this flag
        /// changes.
        /// </summary>
        public bool IsStereo
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetIsStereo(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetIsStereo(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool IsIgnoreLinear
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetIsIgnoreLinear(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetIsIgnoreLinear(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool IsRenderAll
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetIsRenderAll(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetIsRenderAll(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Writes only the flag and sends no distance. ToleranceOverrideMeters is a separate
        /// property that must be set on its own.
        /// </summary>
        public bool IsUseToleranceOverride
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetIsUseToleranceOverride(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetIsUseToleranceOverride(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Independent of the BlurMethod property: flipping this flag does not change the blur
        /// method through this wrapper.
        /// </summary>
        public bool DoMotionBlur
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoMotionBlur(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoMotionBlur(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Forwarded as is. The wrapper does not reconcile this flag with ConvergenceDistance,
        /// which keeps whatever value was last written to it.
        /// </summary>
        public bool IsUseFocalLengthForConvergence
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetIsUseFocalLengthForConvergence(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetIsUseFocalLengthForConvergence(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool IsForceDoubleSided
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetIsForceDoubleSided(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetIsForceDoubleSided(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool IsIgnoreDefaultLighting
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetIsIgnoreDefaultLighting(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetIsIgnoreDefaultLighting(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Writes just this flag and leaves DepthOfFieldBlurLensToFocalLengthPercentage untouched,
        /// so the percentage has to be set through its own property.
        /// </summary>
        public bool DoDepthOfField
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoDepthOfField(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoDepthOfField(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Forwards to the native DoStopAfterMaxSamples getter and setter, under the public
        /// property name as given.
        /// </summary>
        public bool DoStopAfterMaxSmaples
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoStopAfterMaxSamples(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoStopAfterMaxSamples(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Each of the three stop flags is a separate native value. The wrapper allows any
        /// combination of them to be on at once, including none.
        /// </summary>
        public bool DoStopAfterMaxTime
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoStopAfterMaxTime(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoStopAfterMaxTime(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool DoStopAfterMinQuality
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoStopAfterMinQuality(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoStopAfterMinQuality(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Only the flag crosses here. CausticPhotons and the caustic gather values are written
        /// through their own properties.
        /// </summary>
        public bool DoGenerateAllCaustics
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoGenerateAllCaustics(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoGenerateAllCaustics(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool DoRenderClouds
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoRenderClouds(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoRenderClouds(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool DoCreateNormalAlbedoPasses
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoCreateNormalAlbedoPasses(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoCreateNormalAlbedoPasses(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// One of several anti-aliasing controls, alongside DoTextureAntiAlias and
        /// AntiAliasStrategy. The wrapper keeps no link between them, and each is written
        /// independently.
        /// </summary>
        public bool DoObjectAntiAlias
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoObjectAntiAlias(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoObjectAntiAlias(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool DoRegularSubPixelSampling
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoRegularSubPixelSampling(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoRegularSubPixelSampling(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool DoTextureAntiAlias
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoTextureAntiAlias(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoTextureAntiAlias(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// The radiosity flags are separate native values, each written by its own call. Turning on
        /// several of them means several native calls, with no batching.
        /// </summary>
        public bool DoRadiosityIndirectSkyLighting
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoRadiosityIndirectSkyLighting(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoRadiosityIndirectSkyLighting(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool DoRadiosityIndirectAtmospherics
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoRadiosityIndirectAtmospherics(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoRadiosityIndirectAtmospherics(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool DoRadiosityOptimizeForOutdoor
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoRadiosityOptimizeForOutdoor(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoRadiosityOptimizeForOutdoor(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Writes only the flag. The sample limits MinAASamples and MaxAASamples are set through
        /// their own setters.
        /// </summary>
        public bool DoAdaptiveSampling
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoAdaptiveSampling(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoAdaptiveSampling(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public bool DoShowSamples
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetDoShowSamples(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetDoShowSamples(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Named without the Do or Is prefix used by the other flags, but marshalled and forwarded
        /// the same way.
        /// </summary>
        public bool RayTraceConvertPBRToLegacy
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool ret;
                ret = NativeMethods.VueSettings_GetRayTraceConvertPBRToLegacy(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.VueSettings_SetRayTraceConvertPBRToLegacy(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Unsigned count passed through with no range check in the wrapper. Because it is a uint,
        /// it cannot be negative: assigning an int needs a cast, and an unchecked cast of -1
        /// arrives here as 4294967295.
        /// </summary>
        public uint ReflectDepth
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetReflectDepth(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetReflectDepth(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Kept independently of ReflectDepth; setting one never changes the other through this
        /// wrapper.
        /// </summary>
        public uint RefractDepth
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetRefractDepth(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetRefractDepth(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Zero is forwarded like any other value. The wrapper neither rejects it nor treats it as
        /// a special case.
        /// </summary>
        public uint MaxSamplesPerPixel
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetMaxSamplesPerPixel(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetMaxSamplesPerPixel(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// No conversion happens here, so the caller must turn a duration into a whole number
        /// first; for example, 1.5 hours is written as 90.
        /// </summary>
        public uint MaxRenderTimeMinutes
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetMaxRenderTimeMinutes(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetMaxRenderTimeMinutes(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// An unsigned integer, while QualityThreshold further down is a double. They are separate
        /// native values, so writing one leaves the other as it was.
        /// </summary>
        public uint MinQualityThreshold
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetMinQualityThreshold(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetMinQualityThreshold(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Neither this setter nor MaxAASamples compares its value with the other. The wrapper will
        /// therefore pass a minimum of 16 together with a maximum of 4 straight through.
        /// </summary>
        public uint MinAASamples
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetMinAASamples(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetMinAASamples(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public uint MaxAASamples
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetMaxAASamples(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetMaxAASamples(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// As with the anti-aliasing pair, no ordering between TexelsPerRayMin and TexelsPerRayMax
        /// is enforced here.
        /// </summary>
        public uint TexelsPerRayMin
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetTexelsPerRayMin(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetTexelsPerRayMin(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public uint TexelsPerRayMax
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetTexelsPerRayMax(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetTexelsPerRayMax(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public uint IndirectSamples
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetIndirectSamples(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetIndirectSamples(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Count forwarded as is. GatherRadiosityPhotons is a separate value, and the wrapper does
        /// not limit it to this one.
        /// </summary>
        public uint RadiosityPhotons
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetRadiosityPhotons(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetRadiosityPhotons(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public uint MaxRadiosityTraceLevel
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetMaxRadiosityTraceLevel(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetMaxRadiosityTraceLevel(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public uint GatherRadiosityPhotons
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetGatherRadiosityPhotons(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetGatherRadiosityPhotons(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Caustic photon counts follow the same rules as the radiosity ones: unsigned, unchecked
        /// here, and each written by its own call.
        /// </summary>
        public uint CausticPhotons
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetCausticPhotons(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetCausticPhotons(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public uint MaxCausticTraceLevel
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetMaxCausticTraceLevel(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetMaxCausticTraceLevel(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public uint GatherCausticPhotons
        {
            get
            {
                uint ret;
                ret = NativeMethods.VueSettings_GetGatherCausticPhotons(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetGatherCausticPhotons(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// The only 64-bit unsigned property. The full value crosses to native code unchanged, so
        /// even the largest value, 18446744073709551615, is passed as is.
        /// </summary>
        public ulong RenderOutputChannels
        {
            get
            {
                ulong ret;
                ret = NativeMethods.VueSettings_GetRenderOutputChannels(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetRenderOutputChannels(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Doubles are forwarded bit for bit: NaN, infinities and negative values reach the native
        /// setter without any check here.
        /// </summary>
        public double InterocularDistance
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetInterocularDistance(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetInterocularDistance(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double ConvergenceDistance
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetConvergenceDistance(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetConvergenceDistance(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// The wrapper does not rescale this value, so 50 and 0.5 are stored as different values.
        /// </summary>
        public double DepthOfFieldBlurLensToFocalLengthPercentage
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetDepthOfFieldBlurLensToFocalLengthPercentage(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetDepthOfFieldBlurLensToFocalLengthPercentage(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Separate from the integer MinQualityThreshold, and forwarded without any clamping.
        /// </summary>
        public double QualityThreshold
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetQualityThreshold(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetQualityThreshold(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double GeometryQualityThreshold
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetGeometryQualityThreshold(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetGeometryQualityThreshold(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double TextureFiltering
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetTextureFiltering(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetTextureFiltering(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double TextureQualityThreshold
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetTextureQualityThreshold(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetTextureQualityThreshold(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double AmbientOcclusionRange
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetAmbientOcclusionRange(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetAmbientOcclusionRange(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double AlbedoScale
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetAlbedoScale(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetAlbedoScale(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double HarmonicDistanceQuality
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetHarmonicDistanceQuality(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetHarmonicDistanceQuality(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double AlignmentQuality
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetAlignmentQuality(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetAlignmentQuality(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double ContinuityQuality
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetContinuityQuality(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetContinuityQuality(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double ContrastQuality
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetContrastQuality(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetContrastQuality(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double PhotonDecay
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetPhotonDecay(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetPhotonDecay(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// No unit conversion is done in the wrapper, so a caller working in other units must
        /// convert to meters, as the name gives, before setting.
        /// </summary>
        public double GatherRadiosityRadiusMeters
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetGatherRadiosityRadiusMeters(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetGatherRadiosityRadiusMeters(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double GatherCausticRadiusMeters
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetGatherCausticRadiusMeters(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetGatherCausticRadiusMeters(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Stored whether or not IsUseToleranceOverride is set; neither accessor here reads that
        /// flag.
        /// </summary>
        public double ToleranceOverrideMeters
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetToleranceOverrideMeters(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetToleranceOverrideMeters(m_native, value);
                GC.KeepAlive(this);
            }
        }
        public double PixelStrokeTolerance
        {
            get
            {
                double ret;
                ret = NativeMethods.VueSettings_GetPixelStrokeTolerance(m_native);
                GC.KeepAlive(this);
                return ret;
            }
            set
            {
                NativeMethods.VueSettings_SetPixelStrokeTolerance(m_native, value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Enum properties convert between the managed and native enums with an explicit cast on
        /// the underlying integer. C# enum casts do not validate, so an out-of-range value such as
        /// (BlurMethod)99 reaches native code unchanged, and an unknown native value comes back as
        /// an unnamed managed value.
        /// </summary>
        public BlurMethod BlurMethod
        {
            get
            {
                // The native type is the enum nested in the native VueSettings class. The managed
                // BlurMethod must keep the same numeric values for the cast to map each member to
                // the right native member.
                Bentley.DgnPlatform.VueSettings.BlurMethod ret;
                ret = NativeMethods.VueSettings_GetBlurMethod(m_native);
                GC.KeepAlive(this);
                return (BlurMethod)ret;
            }
            set
            {
                NativeMethods.VueSettings_SetBlurMethod(m_native, (Bentley.DgnPlatform.VueSettings.BlurMethod) value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Converted by a cast like BlurMethod. A member added on the native side needs the same
        /// number in the managed enum, or it reads back unnamed.
        /// </summary>
        public GlobalShadowQuality GlobalShadowQuality
        {
            get
            {
                Bentley.DgnPlatform.VueSettings.GlobalShadowQuality ret;
                ret = NativeMethods.VueSettings_GetGlobalShadowQuality(m_native);
                GC.KeepAlive(this);
                return (GlobalShadowQuality)ret;
            }
            set
            {
                NativeMethods.VueSettings_SetGlobalShadowQuality(m_native, (Bentley.DgnPlatform.VueSettings.GlobalShadowQuality) value);
                GC.KeepAlive(this);
            }
        }
        public CameraProjection CameraProjection
        {
            get
            {
                Bentley.DgnPlatform.VueSettings.CameraProjection ret;
                ret = NativeMethods.VueSettings_GetCameraProjection(m_native);
                GC.KeepAlive(this);
                return (CameraProjection)ret;
            }
            set
            {
                NativeMethods.VueSettings_SetCameraProjection(m_native, (Bentley.DgnPlatform.VueSettings.CameraProjection) value);
                GC.KeepAlive(this);
            }
        }
        public AntiAliasStrategy AntiAliasStrategy
        {
            get
            {
                Bentley.DgnPlatform.VueSettings.AntiAliasStrategy ret;
                ret = NativeMethods.VueSettings_GetAntiAliasStrategy(m_native);
                GC.KeepAlive(this);
                return (AntiAliasStrategy)ret;
            }
            set
            {
                NativeMethods.VueSettings_SetAntiAliasStrategy(m_native, (Bentley.DgnPlatform.VueSettings.AntiAliasStrategy) value);
                GC.KeepAlive(this);
            }
        }
        public LightingModel LightingModel
        {
            get
            {
                Bentley.DgnPlatform.VueSettings.LightingModel ret;
                ret = NativeMethods.VueSettings_GetLightingModel(m_native);
                GC.KeepAlive(this);
                return (LightingModel)ret;
            }
            set
            {
                NativeMethods.VueSettings_SetLightingModel(m_native, (Bentley.DgnPlatform.VueSettings.LightingModel) value);
                GC.KeepAlive(this);
            }
        }
        public JitterMode JitterMode
        {
            get
            {
                Bentley.DgnPlatform.VueSettings.JitterMode ret;
                ret = NativeMethods.VueSettings_GetJitterMode(m_native);
                GC.KeepAlive(this);
                return (JitterMode)ret;
            }
            set
            {
                NativeMethods.VueSettings_SetJitterMode(m_native, (Bentley.DgnPlatform.VueSettings.JitterMode) value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Also a cast-converted enum: the members' numbers, not their names, are what cross the
        /// boundary.
        /// </summary>
        public JitterBucketSize JitterBucketSize
        {
            get
            {
                Bentley.DgnPlatform.VueSettings.JitterBucketSize ret;
                ret = NativeMethods.VueSettings_GetJitterBucketSize(m_native);
                GC.KeepAlive(this);
                return (JitterBucketSize)ret;
            }
            set
            {
                NativeMethods.VueSettings_SetJitterBucketSize(m_native, (Bentley.DgnPlatform.VueSettings.JitterBucketSize) value);
                GC.KeepAlive(this);
            }
        }
        public Denoiser Denoiser
        {
            get
            {
                Bentley.DgnPlatform.VueSettings.Denoiser ret;
                ret = NativeMethods.VueSettings_GetDenoiser(m_native);
                GC.KeepAlive(this);
                return (Denoiser)ret;
            }
            set
            {
                NativeMethods.VueSettings_SetDenoiser(m_native, (Bentley.DgnPlatform.VueSettings.Denoiser) value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Turns the managed file into its native pointer first, then has the native call reset
        /// this object's settings for that file. Any values written earlier through the setters may
        /// be replaced.
        /// </summary>
        public void SetDefaultSettings(DgnFile file)
        {
            // Handling of a null file is left to GetNativeDgnFileP; this method adds no check of
            // its own.
            Bentley.DgnPlatform.DgnFile* pFile = DgnFile.GetNativeDgnFileP(file, false);
            NativeMethods.VueSettings_SetDefaultSettings(m_native, pFile);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Passes this object's pointer as the first argument and other's as the second, which is
        /// the order the native copy takes them in. A null other makes the method return without
        /// any native call, leaving this object unchanged.
        /// </summary>
        public void Clone(VueSettings other)
        {
            if (null != other)
            {
                NativeMethods.VueSettings_Copy(m_native, other.m_native);
                // Both wrappers are kept alive because both native pointers are in use for the
                // whole copy.
                GC.KeepAlive(other);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// A null other gives false, and the same wrapper gives true, both without a native call.
        /// Otherwise the native comparison decides, so two distinct wrappers are compared by the
        /// content of their native objects. This overload is chosen only when the argument's static
        /// type is VueSettings.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals(VueSettings other)
        {
            if (null == other)
                return false;
            if (ReferenceEquals(other, this))
                return true;
            bool ret;
            ret = NativeMethods.VueSettings_Equals(m_native, other.m_native);
            GC.KeepAlive(other);
            GC.KeepAlive(this);
            return ret;
            }
        /// <summary>
        /// Standard dispose pattern: disposing is true when called from Dispose() and false
        /// otherwise, and only the false branch limits itself to ReleaseNativeResources. The
        /// attribute lets corrupted-state exceptions, such as access violations raised in native
        /// code, be caught within this method on .NET Framework.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                ReleaseManagedAndNativeResources();
                }
            else
                {
                ReleaseNativeResources();
                }
            }
        /// <summary>
        /// Releases first and suppresses finalization second. If the release throws,
        /// SuppressFinalize is skipped and finalization stays registered.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }
    }
