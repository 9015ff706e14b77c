using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.Exceptions;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    using RgbFactor = Bentley.GeometryNET.RgbFactor;
    /// <summary>
    /// Represents the rendering settings for a Material.
    /// </summary>
    ///
    /// <remarks>
    /// For lighting and ambience, this class supports the use of a "Look" parameter.  The "Look" parameter is a constant that affects how values intermediate between 0 and 1.0 are defined.
    /// If set to Look_Natural, intermediate values form a linear progression from 0 to 1.  However, if set to Look_Hard, intermediate values form a diminishing progression from 1 downwards.
    /// This allows lights with components that have intensities that are intermediate between 0 and 1.0 to appear to shine harder.
    /// </remarks>
    public class MaterialSettings
    {
        /// <summary>
        /// The numeric values are cast directly to and from the native enum in Culling. Reordering
        /// or renumbering them changes what is stored.
        /// </summary>
        public enum BackFaceCulling
            {
            UseGeometryDefault = 0,
            ForceSingleSided = 1,
            ForceDoubleSided = 2,
            } // This should match the values in DgnMaterial.MaterialBackFaceCulling

        unsafe internal Bentley.DgnPlatform.MaterialSettings* m_native;
        /// <summary>
        /// This reference keeps the owning Material reachable while these settings are in use.
        /// m_native points into that Material's native object, so collecting the Material first
        /// would leave the pointer dangling.
        /// </summary>
        Material m_container; // Reference to associated material so it isn't released early...
        /// <summary>
        /// The peer pointer is owned by container, not by this wrapper. MaterialSettings has no
        /// Dispose or finalizer, and the container must outlive this object.
        /// </summary>
        unsafe internal MaterialSettings(Bentley.DgnPlatform.MaterialSettings* peer, Material container) { m_native = peer; m_container = container;}

        /// <summary>
        /// Returns the unmanaged pointer corresponding to this instance.
        /// Intended for internal use only.
        /// </summary>
        public unsafe Bentley.DgnPlatform.MaterialSettings* GetNativeP() {return m_native;}
 
        /// <summary>
        /// True if this material has a base color.  If false, the object's color will prevail.
        /// </summary>
        public unsafe bool HasBaseColor
            {
            // MarshalAs U1 makes the bool a one-byte value across the native boundary. This
            // matches every other bool in this file.
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasBaseColor((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasBaseColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// True if this material has a specular color.  If false, a specular color from a previously-drawn object may leak into this material.
        /// </summary>
        public unsafe bool HasSpecularColor
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasSpecularColor((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasSpecularColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// True if this material has a transmit color.  If false, light will not pass through it.
        /// </summary>
        public unsafe bool HasTransmitColor
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasTransmitColor((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasTransmitColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }
        /// <summary>
        /// True if this material has a translucency color.  If false, objects will be opaque regardless of their alpha value.
        /// </summary>
        public unsafe bool HasTranslucencyColor
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasTranslucencyColor((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasTranslucencyColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }
        
        /// <summary>
        /// True if this material has a glow.
        /// </summary>
        public unsafe bool HasGlowColor
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasGlowColor((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasGlowColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// True if this material has a specific reflect color.  If false, a previously-drawn object's color may leak into this material's reflections.
        /// </summary>
        public unsafe bool HasReflectColor
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasReflectColor((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasReflectColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }
        
        /// <summary>
        /// True if this material has an exit color.  If false, light passing through it will continue to propagate regardless of distance.
        /// </summary>
        public unsafe bool HasExitColor
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasExitColor((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasExitColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// True if this component has a user-supplied Diffuse Intensity Value.  If false, the program will use a material-specific default.
        /// </summary>
        public unsafe bool HasDiffuseIntensity
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasDiffuseIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasDiffuseIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// True if this component has a user-supplied Specular Intensity Value.  If false, the program will use a material-specific default.
        /// </summary>
        public unsafe bool HasSpecularIntensity
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasSpecularIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasSpecularIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// True if this material has a user-supplied finish scale.
        /// </summary>
        public unsafe bool HasFinishScale
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasFinishScale((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasFinishScale((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }
        /// <summary>
        /// True if this material has a refraction index.
        /// </summary>
        public unsafe bool HasRefractIndex
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasRefractIndex((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasRefractIndex((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }
        

        /// <summary>
        /// True if this material has a user-supplied reflection intensity.
        /// </summary>
        public unsafe bool HasReflectIntensity
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasReflectIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasReflectIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// True if this material has a user-supplied transmit intensity.
        /// </summary>
        public unsafe bool HasTransmitIntensity
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.HasTransmitIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetHasTransmitIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }
        
        /// <summary>
        /// Gets the ambient intensity.  This specifies the contribution that leftover, ambient lighting from objects made of this material will have.
        /// Think of this as the intensity with which light passes through this material after exhausting all other options for propagation.
        /// </summary>
        public unsafe double AmbientIntensity
            {
            get
                {
                return PInvoke.GetAmbientIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetAmbientIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the specular finish scale.  This is used to accentuate (or downplay) the effect of the finish on surfaces made of this material.
        /// Higher finish values create a shinier, more concentrated specular reflection.
        /// </summary>
        public unsafe double FinishScale
            {
            get
                {
                return PInvoke.GetFinishScale((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetFinishScale((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the reflection intensity.  This specifies the intensity with which light from object primitives outside the current object will be reflected by this material.
        /// </summary>
        public unsafe double ReflectIntensity
            {
            get
                {
                return PInvoke.GetReflectIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetReflectIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the transmit intensity.  This specifies the intensity with which light from outside the object will pass through this object.
        /// </summary>
        public unsafe double TransmitIntensity
            {
            get
                {
                return PInvoke.GetTransmitIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetTransmitIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the diffuse intensity.  This specifies the intensity with with which light from other object primitives will be reflected off of this object's surface.
        /// </summary>
        public unsafe double DiffuseIntensity
            {
            get
                {
                return PInvoke.GetDiffuseIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetDiffuseIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the specular intensity.  This specifies the intensity with with which light from localized non-diffuse light sources will be reflected off of this object.
        /// </summary>
        public unsafe double SpecularIntensity
            {
            get
                {
                return PInvoke.GetSpecularIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetSpecularIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the refraction index.  This affects the amount by which light will be refracted by this object.
        /// </summary>
        public unsafe double RefractIndex
            {
            get
                {
                return PInvoke.GetRefractIndex((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetRefractIndex((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the glow intensity.  This specifies the intensity of the objects glow.
        /// </summary>
        public unsafe double GlowIntensity
            {
            get
                {
                return PInvoke.GetGlowIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetGlowIntensity((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the transluceny scale.  This scales the amount by which light passing through an object is tinted by its translucency color.
        /// </summary>
        public unsafe double TranslucencyScale
            {
            get
                {
                return PInvoke.GetTranslucencyScale((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetTranslucencyScale((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets a value indicating whether this object is visible.
        /// </summary>
        public unsafe bool IsVisible
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.IsVisible((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            [param: MarshalAs(UnmanagedType.U1)]
            set
                {
                PInvoke.SetIsVisible((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the reflection ray count.  This specifies the number of rays that will be traced to determine the reflectivity of this material.  Larger numbers result in better approximation of the reflected scene, but slower rendering.
        /// </summary>
        /// <remarks>
        /// This applies to ray-traced renders.  The valid range of values is in the range [1,1000].  The default value is 4.
        /// </remarks>
        public unsafe int ReflectionRays
            {
            get
                {
                return PInvoke.GetReflectionRays((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                // The remarks give [1,1000] with a default of 4. This setter does no range check
                // itself, so any int is passed to the native side.
                PInvoke.SetReflectionRays((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }

        /// <summary>
        /// Gets the refraction ray count.  This specifies the number of rays that will be traced to determine the refractivity of this material.  Larger numbers result in better approximation of the refracted scene, but slower rendering.
        /// </summary>
        /// <remarks>
        /// This applies only to ray-traced renders.  The valid range of values is [1,1000].  The default value is 4.
        /// </remarks>
        public unsafe int RefractionRays
            {
            get
                {
                return PInvoke.GetRefractionRays((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                // Like ReflectionRays, this value is passed without a range check. The documented
                // range is [1,1000].
                PInvoke.SetRefractionRays((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }
        
        /// <summary>
        /// Gets the subsurface ray sample(s).  This specifies the number of rays that will be traced to determine the amount of absorption that should be applied when light passes through this material.
        /// </summary>
        public unsafe int SubsurfaceSamples
            {
            get
                {
                return PInvoke.GetSubsurfaceSamples((Bentley.DgnPlatform.MaterialSettings *)m_native);
                }
            set
                {
                PInvoke.SetSubsurfaceSamples((Bentley.DgnPlatform.MaterialSettings *)m_native, value);
                }
            }
        /// <summary>
        /// The value is in millimetres, unlike ScatterDistanceInMeters. Callers must convert units
        /// before setting either one.
        /// </summary>
        unsafe public double DisplacementDistanceInMillimeters
            {
            get { return PInvoke.GetDisplacementDistanceInMillimeters((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetDisplacementDistanceInMillimeters((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public double DispersionAmount
            {
            get { return PInvoke.GetDispersionAmount((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetDispersionAmount((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public double ClearcoatAmount
            {
            get { return PInvoke.GetClearcoatAmount((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetClearcoatAmount((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public double AnisotropyAmount
            {
            get { return PInvoke.GetAnisotropyAmount((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetAnisotropyAmount((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public double FrontWeightingAmount
            {
            get { return PInvoke.GetFrontWeightingAmount((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetFrontWeightingAmount((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        /// <summary>
        /// The property name carries the unit as metres, while the native accessors are named
        /// without a unit. Keep the unit in the name when changing either side.
        /// </summary>
        unsafe public double ScatterDistanceInMeters
            {
            get { return PInvoke.GetScatterDistance((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetScatterDistance((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public double ReflectionFresnel
            {
            get { return PInvoke.GetReflectionFresnel((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetReflectionFresnel((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public double DissolveAmount
            {
            get { return PInvoke.GetDissolveAmount((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetDissolveAmount((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }

        unsafe public double AbsorptionDistance
            {
            get { return PInvoke.GetAbsorptionDistance((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetAbsorptionDistance((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public double RefractionRoughness
            {
            get { return PInvoke.GetRefractionRoughness((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            set { PInvoke.SetRefractionRoughness((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public bool HasCustomSpecular
            {
            // The getter and setter here use Get and Set prefixes, unlike the older Has properties
            // above, but they are marshalled the same way as one-byte bools.
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetHasCustomSpecular((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetHasCustomSpecular((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }

        unsafe public bool CastsShadows
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetCastsShadows((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetCastsShadows((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public bool BlurReflections
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetBlurReflections((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetBlurReflections((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public bool BlurRefractions
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetBlurRefractions((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetBlurRefractions((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }

        unsafe public BackFaceCulling Culling
            {
            // This is a plain cast with no range check. A native value outside 0 to 2 comes back
            // as an unnamed BackFaceCulling value.
            get { return (BackFaceCulling)PInvoke.GetBackFaceCulling((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            // The managed value is cast straight to the native enum, so any integer passed in
            // reaches the native side unchecked.
            set { PInvoke.SetBackFaceCulling((Bentley.DgnPlatform.MaterialSettings *)m_native, (Bentley.DgnPlatform.MaterialSettings.BackFaceCulling)value); }
            }

        unsafe public bool LockSpecularAndReflect
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetLockSpecularAndReflect((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetLockSpecularAndReflect((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public bool LockEfficiency
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetLockEfficiency((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetLockEfficiency((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public bool LockSpecularAndBase
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetLockSpecularAndBase((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetLockSpecularAndBase((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public bool LockFinishAndSpecular
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetLockFinishAndSpecular((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetLockFinishAndSpecular((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public bool LockFresnelToReflect
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetLockFresnelToReflect((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetLockFresnelToReflect((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }
        unsafe public bool LockRefractionRoughnessToFinish
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetLockRefractionRoughnessToFinish((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetLockRefractionRoughnessToFinish((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }

        unsafe public bool UseCutSectionMaterial
            {
            [return: MarshalAs(UnmanagedType.U1)] get { return PInvoke.GetUseCutSectionMaterial((Bentley.DgnPlatform.MaterialSettings *)m_native); }
            [param: MarshalAs(UnmanagedType.U1)] set { PInvoke.SetUseCutSectionMaterial((Bentley.DgnPlatform.MaterialSettings *)m_native, value); }
            }

        unsafe public RgbFactor BaseColor
            {
            get
                {
                // Each read builds a new RgbFactor from the native colour. Changing a field of the
                // returned value does not change the material; assign the whole value back through
                // the setter.
                return Convert.RgbFactorToManaged(PInvoke.GetBaseColor((Bentley.DgnPlatform.MaterialSettings *)m_native));
                }
            set
                {
                // The three components are passed separately, so a caller must assign a complete
                // RgbFactor to change any single channel.
                PInvoke.SetBaseColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value.Red, value.Green, value.Blue);
                }
            }
        unsafe public RgbFactor SpecularColor
            {
            get
                {
                return Convert.RgbFactorToManaged(PInvoke.GetSpecularColor((Bentley.DgnPlatform.MaterialSettings *)m_native));
                }
            set
                {
                PInvoke.SetSpecularColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value.Red, value.Green, value.Blue);
                }
            }
        unsafe public RgbFactor TransmitColor
            {
            get
                {
                return Convert.RgbFactorToManaged(PInvoke.GetTransmitColor((Bentley.DgnPlatform.MaterialSettings *)m_native));
                }
            set
                {
                PInvoke.SetTransmitColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value.Red, value.Green, value.Blue);
                }
            }
        unsafe public RgbFactor TranslucencyColor
            {
            get
                {
                return Convert.RgbFactorToManaged(PInvoke.GetTranslucencyColor((Bentley.DgnPlatform.MaterialSettings *)m_native));
                }
            set
                {
                PInvoke.SetTranslucencyColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value.Red, value.Green, value.Blue);
                }
            }
        unsafe public RgbFactor GlowColor
            {
            get
                {
                return Convert.RgbFactorToManaged(PInvoke.GetGlowColor((Bentley.DgnPlatform.MaterialSettings *)m_native));

				}
            set
                {
                PInvoke.SetGlowColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value.Red, value.Green, value.Blue);
                }
            }
        unsafe public RgbFactor ReflectColor
            {
            get
                {
                return Convert.RgbFactorToManaged(PInvoke.GetReflectColor((Bentley.DgnPlatform.MaterialSettings *)m_native));
                }
            set
                {
                PInvoke.SetReflectColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value.Red, value.Green, value.Blue);
                }
            }
        unsafe public RgbFactor ExitColor
            {
            get
                {
                return Convert.RgbFactorToManaged(PInvoke.GetExitColor((Bentley.DgnPlatform.MaterialSettings *)m_native));
                }
            set
                {
                PInvoke.SetExitColor((Bentley.DgnPlatform.MaterialSettings *)m_native, value.Red, value.Green, value.Blue);
                }
            }


        /// <summary>
        /// Gets the cut section material name.
        /// This is the name of the replacement material to use when drawing the cross-section of a solid.
        /// </summary>
        unsafe public string CutSectionMaterialName
            {
            get
                {
                // There is no setter. The name is only read from the native settings.
                return Convert.WStringToManaged(PInvoke.GetCutSectionMaterialName((Bentley.DgnPlatform.MaterialSettings *)m_native));
                }
            }


        /// <summary>
        /// Gets or sets the cut section material palette.
        /// This is the palette to use when looking up the cut-section material corresponding to this one.
        /// </summary>
        unsafe public PaletteInfo CutSectionMaterialPalette
            {
            get
                {
                // The returned PaletteInfo keeps this settings object as its container, which in
                // turn keeps the Material alive.
                return new PaletteInfo (PInvoke.GetCutSectionMaterialPalette ((Bentley.DgnPlatform.MaterialSettings *)m_native), this);
                }
            set
                {
					// A null value throws here, before any native call is made.
					Bentley.DgnPlatform.PaletteInfo* nativePalette = value.GetNativeP();
					PInvoke.SetCutSectionMaterialPalette(PInvoke.GetCutSectionMaterialPalette((Bentley.DgnPlatform.MaterialSettings *)m_native), nativePalette);
                }
            }

        /// <summary>
        /// Initializes data members.
        /// </summary>
        unsafe public void InitDefaults()
            {
            PInvoke.InitDefaults((Bentley.DgnPlatform.MaterialSettings *)m_native);
            }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="rhs">material settings to compare</param>
        /// <returns>true if values match</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Equals(MaterialSettings rhs)
            {
            // A null rhs is answered here because rhs.m_native below would throw. Comparing
            // against the same instance skips the native call.
            if (null == rhs)
                return false;

            if (rhs == this)
                return true;

            bool result = PInvoke.Equals ((Bentley.DgnPlatform.MaterialSettings *)m_native, (Bentley.DgnPlatform.MaterialSettings *)rhs.m_native);
			// KeepAlive holds rhs reachable until the native compare returns. Without it, the GC
			// could collect rhs and run its container's cleanup while rhs.m_native is still being
			// read.
			GC.KeepAlive(rhs);
			return result;
            }
        /// <summary>
        /// Copies material settings.
        /// </summary>
        /// <param name="rhs">material settings to update with</param>
        unsafe public void Copy(MaterialSettings rhs)
            {
            // The check runs before rhs.m_native is read, so a null source reports through
            // StatusHandler rather than as a NullReferenceException.
            StatusHandler.VerifyNotNull(rhs, "source");

            PInvoke.Copy((Bentley.DgnPlatform.MaterialSettings *)m_native, (Bentley.DgnPlatform.MaterialSettings *)rhs.m_native);
				// KeepAlive keeps rhs, and through it the Material that owns its native block,
				// alive for the whole native copy.
				GC.KeepAlive(rhs);
            }
        /// <summary>
        /// Gets the object that controls how rendered images are shined.
        /// </summary>
        /// <returns>MaterialShaderCollection instance</returns>
        unsafe public MaterialShaderCollection GetShaders()
            {
            // The returned collection holds this settings object as its container, so the native
            // shaders stay reachable through this object and its Material.
            return new MaterialShaderCollection(PInvoke.GetShaders((Bentley.DgnPlatform.MaterialSettings *)m_native), this);
            }

        /// <summary>
        /// Gets the object that controls how this material's Fur is applied.
        /// An empty MaterialFur object will be returned if this material has no Fur.
        /// </summary>
        /// <returns>MaterialFur instance</returns>
        unsafe public MaterialFur GetFur()
            {
            // Each call makes a new wrapper over the native fur, passing this as the container so
            // the owning Material stays alive. Two calls give two wrappers over the same native
            // data.
            return new MaterialFur(PInvoke.GetFur((Bentley.DgnPlatform.MaterialSettings *)m_native), this);
            }

        /// <summary>
        /// Adds Fur to this MaterialSettings instance.
        /// </summary>
        /// <returns>New MaterialFur data object.</returns>
        /// <remarks>
        /// If this Material already has Fur, the existing Fur will be deleted first.
        /// </remarks>
        unsafe public MaterialFur AddFur()
            {
            // Per the remarks, any existing fur is replaced. Wrappers obtained earlier from GetFur
            // may then refer to fur that has been removed.
            return new MaterialFur(PInvoke.AddFur((Bentley.DgnPlatform.MaterialSettings *)m_native), this);
            }
        /// <summary>
        /// Return the Material for that holds these MaterialSettings.
        /// </summary>
        public Material GetMaterial() { return m_container; }
        /// <summary>
        /// Delete the Fur, if any, from this instance.
        /// </summary>
        unsafe public void DeleteFur()
            {
            // Wrappers returned earlier by GetFur or AddFur still hold the old native pointer
            // after this call.
            PInvoke.DeleteFur((Bentley.DgnPlatform.MaterialSettings *)m_native);
            }

        /// <summary>
        /// Determine whether to use the Fur attached to this instance.
        /// </summary>
        /// <returns>true to apply the Fur, false to use the Material without Fur.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool UseFur()
            {
            return PInvoke.UseFur((Bentley.DgnPlatform.MaterialSettings *)m_native);
            }

        /// <summary>
        /// Sets whether to use the Fur attached to this instance.
        /// </summary>
        /// <param name="useFur">true to apply the Fur, false to ignore the Fur at render time.</param>
        unsafe public void SetUseFur
            (
            [MarshalAs(UnmanagedType.U1)]bool useFur
            )
            {
            PInvoke.SetUseFur((Bentley.DgnPlatform.MaterialSettings *)m_native, useFur);
            }

        /// <summary>
        /// Gets the object that controls how maps added to these MaterialSettings are organized.
        /// </summary>
        /// <returns>MaterialMapCollection instance</returns>
        unsafe public MaterialMapCollection GetMaps()
            {
            // This passes this object as the container for the same lifetime reason as GetShaders
            // and GetFur.
            return new MaterialMapCollection(PInvoke.GetMaps((Bentley.DgnPlatform.MaterialSettings *)m_native), this);
            }

        /// <summary>
        /// Size of data buffer.
        /// </summary>
        /// <returns> Size of data buffer.</returns>
        unsafe public UInt32 GetPresetDataSize()
            {
            // The native size is cast to UInt32. A value too large for 32 bits would be truncated
            // here.
            return (UInt32)PInvoke.GetPresetDataSize((Bentley.DgnPlatform.MaterialSettings *)m_native);
            }

        /// <summary>
        /// Delete the preset data, if any, from this instance.
        /// </summary>
        unsafe public void DeletePresetData()
            {
            PInvoke.DeletePresetData((Bentley.DgnPlatform.MaterialSettings *)m_native);
            }
        }   // MaterialSettings

    /// <summary>
    /// Interface for rendering binary data into a rasterized image.
    /// </summary>
    public partial class MaterialPreview : IDisposable
    {
        /// <summary>
        /// This points to a native preview owned through the marshaller below. It is released by
        /// dispose() or dtor().
        /// </summary>
        unsafe Bentley.DgnPlatform.MaterialPreview* m_native;   // points to native instance
        /// <summary>
        /// The marshaller is add-refed on creation and released on collection. It ties the native
        /// instance's lifetime to this wrapper.
        /// </summary>
        unsafe ReleaseMarshaller* m_marshaller;     // Marshalling object for this instance.  Addrefed when this class is instantiated; Released when this class is GC'd.

        /// <summary>
        /// Gets the unmanaged pointer for this instance.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.MaterialPreview* GetNativeP() {return m_native;}

        /// <summary>
        /// The size is converted to a managed Point2d on each call. Changing the returned value
        /// does not affect the preview.
        /// </summary>
        unsafe public Point2d GetSize() {return Convert.Point2dToManaged (PInvoke.GetSize((Bentley.DgnPlatform.MaterialPreview *)m_native));}

        /// <summary>
        /// This attribute lets a corrupted-state exception from the native cleanup reach a catch in
        /// this method instead of ending the process. The attribute sits above the doc comment, so
        /// the XML summary may not attach to the method.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        /// <summary>
        /// Cleanup resources.
        /// </summary>
        /// <param name="disposing">  </param>
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
		        {
            // When called from Dispose, dispose() releases the native side. On the finalizer path
            // (disposing false), only dtor() runs, and other managed objects must not be touched
            // there.
            if (disposing)
                {
				        dispose();
                }
            else 
			          {
                dtor();
			          }
		        }

        /// <summary>
        /// SuppressFinalize comes after the native release so that a completed Dispose is not
        /// followed by a second release from the finalizer.
        /// </summary>
        unsafe public void Dispose()
		        {
		        Dispose(true);
		        GC.SuppressFinalize(this);
		        }
    }//MaterialPreview

    /// <summary>
    /// Represents a material together with its palette and rendering settings.
    /// </summary>
    public partial class Material : IDisposable
    {
        /// <summary>
        /// Sub-objects returned by GetSettings and GetPalette point into this instance. They keep
        /// this Material referenced so it is not collected while they are in use.
        /// </summary>
        unsafe Bentley.DgnPlatform.Material* m_native;      // points to native instance
        unsafe ReleaseMarshaller* m_marshaller;     // Marshalling object for this instance.  Addrefed when this class is instantiated; Released when this class is GC'd.

        /// <summary>
        /// Gets the unmanaged pointer for this instance.
        /// </summary>
        public unsafe Bentley.DgnPlatform.Material* GetNativeP() {return m_native;}

        /// <summary>
        /// Gets the name of the material.
        /// </summary>
        unsafe public string Name
            {
            get { return Convert.WStringToManaged(PInvoke.GetName((Bentley.DgnPlatform.Material *)m_native)); }
            }

        /// <summary>
        /// Gets or sets the model the material belongs to.
        /// </summary>
        unsafe public DgnModelRef ModelRef
            {
            get
                {
                return Convert.DgnModelRefToManaged(PInvoke.GetModelRef((Bentley.DgnPlatform.Material *)m_native));
                }
            set
                {
                // The false argument is passed through as given. KeepAlive below keeps value alive
                // until SetModelRef has returned, so its native model pointer is not freed
                // mid-call.
                Bentley.DgnPlatform.DgnModelRef* nativeModelRef = DgnModelRef.GetNativeDgnModelRefP(value, false);
                PInvoke.SetModelRef((Bentley.DgnPlatform.Material *)m_native, nativeModelRef);
                GC.KeepAlive(value);
                }
            }

        /// <summary>
        /// Copies another material into this instance.
        /// </summary>
        /// <param name="source">The source material.</param>
        unsafe public void Copy(Material source)
            {
            // A null source throws NullReferenceException here. There is no StatusHandler check as
            // in MaterialSettings.Copy.
            PInvoke.Copy((Bentley.DgnPlatform.Material *)m_native, (Bentley.DgnPlatform.Material *)source.m_native);
            // KeepAlive stops source from being finalized, which would release its native
            // material, before the native copy finishes.
            GC.KeepAlive(source);
            }

        /// <summary>
        /// Determines whether the specified material is equal to this instance.
        /// </summary>
        /// <param name="other">The material to compare.</param>
        /// <param name="testModelRef">true to also compare the models.</param>
        /// <returns>true if the materials match</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Equals(Material other, [MarshalAs(UnmanagedType.U1)] bool testModelRef)
            {
            // When testModelRef is false, two materials in different models can compare equal.
            bool result = PInvoke.Equals((Bentley.DgnPlatform.Material *)m_native, (Bentley.DgnPlatform.Material *)other.m_native, testModelRef);
            // KeepAlive keeps other reachable, and so keeps its native peer valid, for the length
            // of the native compare.
            GC.KeepAlive(other);
            return result;
            }

        /// <summary>
        /// Initializes data members for the given model.
        /// </summary>
        /// <param name="modelRef">The model the material belongs to.</param>
        unsafe public void InitDefaults(DgnModelRef modelRef)
            {
            // KeepAlive below keeps modelRef alive until the native InitDefaults has finished
            // using its pointer.
            Bentley.DgnPlatform.DgnModelRef* nativeModelRef = DgnModelRef.GetNativeDgnModelRefP(modelRef, false);
            PInvoke.InitDefaults((Bentley.DgnPlatform.Material *)m_native, nativeModelRef);
            GC.KeepAlive(modelRef);
            }

        /// <summary>
        /// Gets the palette that holds this material.
        /// </summary>
        /// <returns>PaletteInfo instance</returns>
        unsafe public PaletteInfo GetPalette()
            {
            // The PaletteInfo keeps this Material as its container, so the palette's native data
            // outlives neither.
            return new PaletteInfo(PInvoke.GetPalette((Bentley.DgnPlatform.Material *)m_native), this);
            }

        /// <summary>
        /// Gets the rendering settings of this material.
        /// </summary>
        /// <returns>MaterialSettings instance</returns>
        unsafe public MaterialSettings GetSettings()
            {
            // The MaterialSettings wrapper points into this Material's native data. Passing this
            // as its container keeps the Material alive while the settings are used.
            return new MaterialSettings(PInvoke.GetSettings((Bentley.DgnPlatform.Material *)m_native), this);
            }

        /// <summary>
        /// The same cleanup pattern as MaterialPreview. dispose() runs on explicit disposal, and
        /// dtor() runs from the finalizer.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        /// <summary>
        /// Cleanup resources.
        /// </summary>
        /// <param name="disposing">  </param>
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
		        {
            if (disposing)
                {
				        dispose();
                }
            else 
			          {
                dtor();
			          }
		        }

        /// <summary>
        /// Suppressing finalization after Dispose(true) keeps dtor from running on an instance that
        /// has already been cleaned up.
        /// </summary>
        unsafe public void Dispose()
		        {
		        Dispose(true);
		        GC.SuppressFinalize(this);
		        }
    }//Material

    /// <summary>
    /// Represents a material identifier.
    /// </summary>
    /// <remarks>
    /// Leveraging both the name and ID of a material when looking it up provides us a performance gain.
    /// When a name is given, getting the material from its name is what takes resource. This first lookup that is being done filters the materials from the name.
    /// After this first filter has been done, the code compares ID of each filtered material with the ID of the one that we want to find. This is very fast.
    /// </remarks>
    unsafe public sealed partial class MaterialId
    {
        Bentley.DgnPlatform.ElementId m_elementId;      // id of the material element
        string m_name;

        /// <summary>
        /// Initializes a new instance of the <see cref= "MaterialId" /> class.
        /// </summary>
        /// <param name="elementId">Id of the ECInstance.</param>
        /// <param name="name">Name of the material.</param>
        public MaterialId (Bentley.DgnPlatform.ElementId elementId, string name) { m_elementId = elementId; m_name = name; }

        /// <summary>
        /// Initializes a new instance of the <see cref= "MaterialId" /> class.
        /// </summary>
        /// <param name="name">Name of the material.</param>
        public MaterialId(string name)
            {
            // The struct is built with default and then only its m_elementId field is set. Any
            // other fields of the ElementId keep their default values.
            Bentley.DgnPlatform.ElementId invalidId = default(Bentley.DgnPlatform.ElementId);
            // A MaterialId built from a name alone gets ulong.MaxValue as its id. IsNameOrIdValid
            // treats that value as "no id", so lookups fall back to the name.
            invalidId.m_elementId = ulong.MaxValue;
            m_elementId = invalidId;
            m_name = name;
            }


        /// <param name="elementId">Id of the ECInstance.</param>
        public MaterialId (Bentley.DgnPlatform.ElementId elementId) { m_elementId = elementId; }

        /// <summary>
        /// Gets or sets the name of the material.
        /// </summary>
        public string Name
            {
            get { return m_name; }
            set { m_name = value; }
            }
        public Bentley.DgnPlatform.ElementId ElementId
            {
            get { return m_elementId; }
            set { m_elementId = value; }
            }

        /// <value> <c>true</c> if this instance is valid; otherwise, <c>false</c>. </value>
        public bool IsValid
            {
            // Only the name is checked here. An id-only MaterialId, such as one made with the
            // ElementId constructor, reports false here even though IsNameOrIdValid reports true.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return !string.IsNullOrEmpty(m_name); }
            }

        /// <summary>
        /// Return if the material has a valid name or a valid id
        /// </summary>
        public bool IsNameOrIdValid
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                    // A non-empty name is enough on its own, even when the id is the
                    // ulong.MaxValue sentinel. For example, new MaterialId("Brick") is valid here.
                    if (!string.IsNullOrEmpty(m_name))
                        return true;

                    // Valid = non invalid, non 0
                    if (m_elementId.m_elementId != ulong.MaxValue && m_elementId.m_elementId != 0)
                        return true;
                    // This is reached for an empty or null name with an id of 0 or ulong.MaxValue.
                    // Both of those ids count as "no id".
                    return false;
                }
            }


        /// <summary>
        /// Initializes the defaults.
        /// </summary>
        public void  InitializeDefaults()
            {
            // This resets to the same "no id" marker the name-only constructor uses, so
            // ulong.MaxValue stays the one sentinel. The name becomes empty, so IsValid and
            // IsNameOrIdValid both report false afterwards, unless the id was nonzero and not the
            // sentinel.
            Bentley.DgnPlatform.ElementId invalidId = default(Bentley.DgnPlatform.ElementId);
            invalidId.m_elementId = ulong.MaxValue;
            m_elementId = invalidId;
            m_name = string.Empty;
            }


        /// <summary>
        /// Determines whether the specified <see cref="MaterialId" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The other <see cref="MaterialId" /> to check against.</param>
        /// <returns><c>true</c> if the objects are equal; otherwise, <c>false</c>.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals (MaterialId other)
            {
            // Ids are compared first because that is a single integer compare. The names must also
            // match with an ordinal, case-sensitive compare. Two null names compare equal.
            if (m_elementId.m_elementId != other.m_elementId.m_elementId)
                return false;
            return string.Equals(m_name, other.m_name);
            }

        /// <summary>
        /// Copies another <see cref="MaterialId" />'s data into this instance.
        /// </summary>
        /// <param name="source">The source.</param>
        public void Copy (MaterialId source)
            {
            // ElementId is a struct, so this copies the value. The string is shared, which is
            // harmless because strings are immutable.
            m_elementId = source.m_elementId;
            m_name = source.m_name;
            }
    }

    /// <summary>
    /// Mask specifying the color numbers to which an attribute is relevant.
    /// </summary>
    public class MaterialColorMask
        {
        /// <summary>
        /// This is set once in the constructor and never freed here. The container owns the memory.
        /// </summary>
        unsafe Bentley.DgnPlatform.MaterialColorMask* m_native;         // points to native instance
        /// <summary>
        /// The container is held as object so that any owner can keep the native mask alive.
        /// MaterialAssignment passes itself, for example.
        /// </summary>
        object m_container;

        /// <summary>
        /// Gets the unmanaged pointer for this instance.  Intended for internal use only.
        /// </summary>
        public unsafe Bentley.DgnPlatform.MaterialColorMask* GetNativeP() { return m_native; }
        /// <summary>
        /// The mask memory belongs to the container. This wrapper never frees it and is only valid
        /// while the container lives.
        /// </summary>
        internal unsafe MaterialColorMask(Bentley.DgnPlatform.MaterialColorMask* peer, object container) { m_native = peer; m_container = container; }

        /// <summary>
        /// Determines if this object is "empty". 
        /// </summary>
        public unsafe bool IsEmpty
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                return PInvoke.IsEmpty((Bentley.DgnPlatform.MaterialColorMask *)m_native);
                }
            }

        /// <summary>
        /// Initializes the ColorMask to its default state.
        /// </summary>
        unsafe public void InitDefaults()
            {
            PInvoke.InitDefaults((Bentley.DgnPlatform.MaterialColorMask *)m_native);
            }

        /// <summary>
        /// Equals.
        /// </summary>
        /// <param name="rhs"> The other. </param>
        /// <returns> true if this object is equals to the other object. </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Equals(MaterialColorMask rhs)
            {
            // Unlike the MaterialSettings and MaterialAssignment versions, this has no
            // same-instance shortcut, so every call goes to the native compare.
            return PInvoke.Equals((Bentley.DgnPlatform.MaterialColorMask *)m_native, (Bentley.DgnPlatform.MaterialColorMask *)rhs.m_native);
            }

        /// <summary>
        /// Copy the rhs object to the current object.
        /// </summary>
        /// <param name="rhs"> The color mask that will be copied. </param>
        unsafe public void Copy(MaterialColorMask rhs)
            {
            PInvoke.Copy((Bentley.DgnPlatform.MaterialColorMask *)m_native, (Bentley.DgnPlatform.MaterialColorMask *)rhs.m_native);
            }

        /// <summary>
        /// Adds all color indices to the color mask.
        /// </summary>
        /// <remarks> Obsolted, as DgnPlatform no longer uses this concept, but keep it in sNET for backcompatibility </remarks>
        unsafe public void AddAllColorIndices()
            {
            // Per the remarks, this is kept for existing callers only, and the platform no longer
            // uses the concept.
            PInvoke.AddAllColorIndices((Bentley.DgnPlatform.MaterialColorMask *)m_native);
            }

        /// <summary>
        /// Adds to the current object the color mask compared to us.
        /// </summary>
        /// <param name="rhs"> The color mask that we need to add of this object. </param>
        unsafe public void AddColorMask(MaterialColorMask rhs)
            {
            // The colours of rhs are merged into this mask. rhs itself is left as it was.
            PInvoke.AddColorMask((Bentley.DgnPlatform.MaterialColorMask *)m_native, (Bentley.DgnPlatform.MaterialColorMask *)rhs.m_native);
            }

        /// <summary>
        /// Removes from the current object the color mask compared to us.
        /// </summary>
        /// <param name="rhs"> The color mask that we need to remove of this object. </param>
        unsafe public void RemoveColorMask(MaterialColorMask rhs)
            {
            // Only this mask changes. rhs is read to find which colours to drop.
            PInvoke.RemoveColorMask((Bentley.DgnPlatform.MaterialColorMask *)m_native, (Bentley.DgnPlatform.MaterialColorMask *)rhs.m_native);
            }

        /// <summary>
        /// Adds the color.
        /// </summary>
        /// <param name="rawColor"> Color to be added to the color mask. </param>
        /// <param name="dgnFile"> The file where the color comes from. </param>
        /// <returns> ERROR or SUCCESS depending on the status of the operation. </returns>
        unsafe public BentleyStatus AddColor(UInt32 rawColor, DgnFile dgnFile)
            {
            // DgnFile.GetNativeDgnFileP is called with false, and its result goes straight to the
            // native call. KeepAlive keeps dgnFile alive until the call returns.
            BentleyStatus status = (BentleyStatus) PInvoke.AddColor ((Bentley.DgnPlatform.MaterialColorMask *)m_native, rawColor, DgnFile.GetNativeDgnFileP(dgnFile, false));
			GC.KeepAlive(dgnFile);
			// The value is already a BentleyStatus, so this cast does not change it.
			return (BentleyStatus)status;
            }

        /// <summary>
        /// Removes the color.
        /// </summary>
        /// <param name="rawColor"> Color to be removed from the color mask. </param>
        /// <param name="dgnFile">  The file where the color comes from. </param>
        unsafe public void RemoveColor(UInt32 rawColor, DgnFile dgnFile)
            {
            // rawColor is read in the context of dgnFile. The same number from a different file
            // may stand for a different colour.
            PInvoke.RemoveColor((Bentley.DgnPlatform.MaterialColorMask *)m_native, rawColor, DgnFile.GetNativeDgnFileP(dgnFile, false));
				GC.KeepAlive(dgnFile);
            }

        /// <summary>
        /// Determines whether this instance [contains all color indices].
        /// </summary>
        /// <returns> <c>true</c> if this instance [contains all color indices]; otherwise, <c>false</c>. </returns>
        /// <remarks> Obsolted, as DgnPlatform no longer uses this concept, but keep it in sNET for backcompatibility </remarks>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool ContainsAllColorIndices()
            {
            return PInvoke.ContainsAllColorIndices((Bentley.DgnPlatform.MaterialColorMask *)m_native);
            }

        /// <summary>
        /// Determines whether [contains] [the specified color].
        /// </summary>
        /// <param name="rawColor"> The color. </param>
        /// <param name="dgnFile"> The file. </param>
        /// <returns> <c>true</c> if [contains] [the specified color]; otherwise, <c>false</c>. </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool ContainsColor(UInt32 rawColor, DgnFile dgnFile)
            {
            // The result is saved first so that KeepAlive runs after the native call and before
            // returning.
            bool result = PInvoke.ContainsColor ((Bentley.DgnPlatform.MaterialColorMask *)m_native, rawColor, DgnFile.GetNativeDgnFileP(dgnFile, false));
			GC.KeepAlive(dgnFile);
			return result;
            }
        } // MaterialColorMask

    /// <summary>
    /// Represents the assignment of a material to a level and a set of colors.
    /// </summary>
    public partial class MaterialAssignment : IDisposable
    {
        unsafe Bentley.DgnPlatform.MaterialAssignment* m_native;        // points to native instance
        unsafe ReleaseMarshaller* m_marshaller;         // Marshalling object for this instance.  Addrefed when this class is instantiated; Released when this class is GC'd.

        /// <summary>
        /// Get the native point for the MaterialAssignment.
        /// </summary>
        public unsafe Bentley.DgnPlatform.MaterialAssignment* GetNativeP() {return m_native;}

        /// <value> The name of the combined level/material. </value>
        unsafe public string LevelName
            {
            // This property is read-only. The string is converted to a new managed copy on every
            // read.
            get { return Convert.WStringToManaged(PInvoke.GetLevelName((Bentley.DgnPlatform.MaterialAssignment *)m_native)); }
            }

        /// <summary>
        /// Initializes data members.
        /// </summary>
        unsafe public void InitializeDefaults()
            {PInvoke.InitializeDefaults((Bentley.DgnPlatform.MaterialAssignment *)m_native);}

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="rhs"> The assignment to compare with the current Object. </param>
        /// <returns> true if the specified Object is equal to the current Object otherwise, false. </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Equals(MaterialAssignment rhs)
            {
            // Null and same-instance cases are handled before reading rhs.m_native.
            if (null == rhs)
                return false;

            if (rhs == this)
                return true;

            // The result is stored before KeepAlive so that rhs stays reachable until the native
            // compare is done.
            bool result = PInvoke.Equals ((Bentley.DgnPlatform.MaterialAssignment *)m_native, (Bentley.DgnPlatform.MaterialAssignment *)rhs.m_native);
			GC.KeepAlive(rhs);
			return result;
            }


        /// <summary>
        /// Copies the assignment.
        /// </summary>
        /// <param name="rhs"> The source assignment. </param>
        unsafe public void  Copy(MaterialAssignment rhs)
            {
            // The null check comes before rhs.m_native is read, so a null source reports through
            // StatusHandler.
            StatusHandler.VerifyNotNull (rhs, "source");
            PInvoke.Copy((Bentley.DgnPlatform.MaterialAssignment *)m_native, (Bentley.DgnPlatform.MaterialAssignment *)rhs.m_native);
				GC.KeepAlive(rhs);
            }

        /// <summary>
        /// Gets the object that permits specifying the colors to which this MaterialAssignment applies.
        /// </summary>
        /// <returns> MaterialColorMask instance </returns>
        unsafe public MaterialColorMask GetColorMask()
            {
            // The mask points into this assignment's native data. Passing this as the container
            // keeps the assignment from being collected while the mask is in use.
            return new MaterialColorMask (PInvoke.GetColorMask((Bentley.DgnPlatform.MaterialAssignment *)m_native), this);
            }
        unsafe public void SetMaterialElementId(ElementId elementId)
            {
            // ElementId is a struct, so tmpId is a copy. Only its m_elementId value reaches the
            // native side.
            ElementId tmpId = elementId;
            // Only the id is stored. The assignment keeps no name, so a name-only MaterialId
            // cannot be applied through this method.
            PInvoke.SetMaterialElementId((Bentley.DgnPlatform.MaterialAssignment*)m_native, tmpId.m_elementId);
            }

        /// <summary>
        /// This follows the same disposal pattern as Material. The
        /// HandleProcessCorruptedStateExceptions attribute lets native cleanup faults surface here.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        /// <summary>
        /// Cleanup resources.
        /// </summary>
        /// <param name="disposing">  </param>
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
		        {
            if (disposing)
                {
				        dispose();
                }
            else 
			          {
                dtor();
			          }
		        }

        /// <summary>
        /// Finalization is suppressed after the explicit cleanup, so the native assignment is
        /// released only once.
        /// </summary>
        unsafe public void Dispose()
        {
            Dispose(true);
		        GC.SuppressFinalize(this);
        }
    }
}
