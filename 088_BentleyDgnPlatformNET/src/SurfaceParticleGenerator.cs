using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.GeometryNET;
using System.Diagnostics.CodeAnalysis;
using DPLib = Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// SurfaceParticleGenerator is the parameter class for (internal)control of surface particle generation.  
    /// </summary>
    public partial class SurfaceParticleGenerator : IDisposable
        {
        /// <summary>
        /// Native generator pointer; when created by a TextureReplicator it belongs to that
        /// replicator's native data.
        /// </summary>
        unsafe DPLib.SurfaceParticleGenerator* m_native;
        /// <summary>
        /// Keeps the owner alive so the native generator it holds is not freed while this wrapper
        /// exists.
        /// </summary>
        object m_container;
        unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe DPLib.SurfaceParticleGenerator* GetNativeP() { return m_native; }
        /// <summary>
        /// The expected average distance between particles of the fiber pattern.<para>If you change this value, The Minimum_Spacing
        /// will be unchanged, but Average_Spacing will be decreased to match if necessary.</para>
        /// </summary>
        public unsafe double AverageSpacingInMillimeters
            {
            // AverageSpacing and MinimumSpacing are linked: setting one may move the other so that
            // the minimum never exceeds the average.
            get { return PInvoke.SurfaceParticleGeneratorGetAverageSpacingInMillimeters(m_native); }
            set { PInvoke.SurfaceParticleGeneratorSetAverageSpacingInMillimeters(m_native, value); }
            }
        /// <summary>
        /// The minimum distance between particles of the fiber pattern.<para>If you change this value, the Average_Spacing 
        /// Setting will be increased to the same value if necessary, otherwise Average_Spacing will be unchanged</para>
        /// </summary>
        public unsafe double MinimumSpacingInMillimeters
            {
            get { return PInvoke.SurfaceParticleGeneratorGetMinimumSpacingInMillimeters(m_native); }
            // Example: with average 2.0 and minimum 1.0, setting minimum to 3.0 raises average to
            // 3.0; setting it to 1.5 leaves average at 2.0.
            set { PInvoke.SurfaceParticleGeneratorSetMinimumSpacingInMillimeters(m_native, value); }
            }
        /// <summary>
        /// Value of UOR squared, which controls how many particles are placed.
        /// </summary>
        public unsafe double ParticleDensity
            {
            get { return PInvoke.SurfaceParticleGeneratorGetParticleDensity(m_native); }
            set { PInvoke.SurfaceParticleGeneratorSetParticleDensity(m_native, value); }
            }
        /// <summary>
        /// The strength value in generating particles. This is combined with density and spacing to determine the number 
        /// and spacing of particles.  Setting this to zero would mean that no particles would be placed.
        /// </summary>
        public unsafe double ScaleFactor
            {
            // A scale factor of zero means no particles are placed.
            get { return PInvoke.SurfaceParticleGeneratorGetScaleFactor(m_native); }
            set { PInvoke.SurfaceParticleGeneratorSetScaleFactor(m_native, value); }
            }
        /// <summary>
        /// The maximum number of particles to be created, to prevent excessive memory allocations for very small particle sizes.
        /// </summary>
        public unsafe uint MaximumParticles
            {
            // Caps particle count whatever density and spacing ask for; the default is 1000.
            get { return PInvoke.SurfaceParticleGeneratorGetMaximumParticles(m_native); }
            set { PInvoke.SurfaceParticleGeneratorSetMaximumParticles(m_native, value); }
            }
        /// <summary>
        /// The seed to be used in the random number generation.
        /// </summary>
        public unsafe uint RandomSeed
            {
            get { return PInvoke.SurfaceParticleGeneratorGetRandomSeed(m_native); }
            // The same seed with the same settings gives a repeatable particle layout.
            set { PInvoke.SurfaceParticleGeneratorSetRandomSeed(m_native, value); }
            }
        /// <summary>
        /// Initializes to default values:
        /// 0.0    (AverageSpacingInMillimeters)
        /// 0.0    (MinimumSpacingInMillimeters)
        /// 1.0    (ParticleDensity)
        /// 1.0    (ScaleFactor)
        /// 1000   (MaximumParticles)
        /// 0      (RandomSeed)
        /// </summary>
        public unsafe void InitDefaults()
            {
            PInvoke.SurfaceParticleGeneratorInitDefaults(m_native);
            }
        /// <summary>
        /// Copies the source.
        /// </summary>
        public unsafe void Copy(SurfaceParticleGenerator rhs)
            {
            // The source must not be null; its values overwrite all of this generator's settings.
            StatusHandler.VerifyNotNull(rhs, "source");
            PInvoke.SurfaceParticleGeneratorCopyFrom(m_native, rhs.m_native);
            GC.KeepAlive(rhs);
            }

        /// <summary>
        /// Compares this instance with another
        /// </summary>
        /// <param name="rhs">( in ) The other instance.</param>
        /// <returns>true if the objects match or false otherwise</returns>
        public unsafe bool Equals(SurfaceParticleGenerator rhs)
            {
            // Null is never equal, and self-comparison skips the native call.
            if (null == rhs)
                return false;

            if (ReferenceEquals(rhs, this))
                return true;

            bool retVal = PInvoke.SurfaceParticleGeneratorEqual(m_native, rhs.m_native);

            GC.KeepAlive(rhs);

            return retVal;
            }

        /// <summary>
        /// Releases the resources held by this generator.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Disposing releases managed state; the finalizer path only frees native memory.
            if (disposing)
                DisposeManaged();
            else
                ReleaseNative();
            }

        /// <summary>
        /// Releases the resources held by this generator.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        }
    } /* namespace Bentley.DgnPlatformNET */
