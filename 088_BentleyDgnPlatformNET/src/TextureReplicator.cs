using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.GeometryNET;
using System.Diagnostics.CodeAnalysis;
using DPLib = Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// TextureReplicator is the parameter class for (internal)control of surface particle generation.  
    /// </summary>
    public partial class TextureReplicator : IDisposable
        {
        /// <summary>
        /// Native replicator pointer, usually owned by the material map layer that holds this
        /// replicator.
        /// </summary>
        unsafe DPLib.TextureReplicator* m_native;
        object m_container;
        unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe DPLib.TextureReplicator* GetNativeP() { return m_native; }

        /// <summary>
        /// The constructor only stores the peer and owner; it does not copy the native data, so
        /// changes go straight to the owner's replicator.
        /// </summary>
        internal unsafe TextureReplicator(DPLib.TextureReplicator* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }

        /// <summary>
        /// Size of particles.
        /// </summary>
        public unsafe double ParticleSize
            {
            get { return PInvoke.TextureReplicatorGetParticleSize(m_native); }
            set { PInvoke.TextureReplicatorSetParticleSize(m_native, value); }
            }
        /// <summary>
        /// Fall off bias in percent.
        /// </summary>
        public unsafe double FallOffBias
            {
            // Bias and gain are percentages; defaults are 10.0 and 25.0.
            get { return PInvoke.TextureReplicatorGetFallOffBias(m_native); }
            set { PInvoke.TextureReplicatorSetFallOffBias(m_native, value); }
            }
        /// <summary>
        /// Fall off gain in percent.
        /// </summary>
        public unsafe double FallOffGain
            {
            get { return PInvoke.TextureReplicatorGetFallOffGain(m_native); }
            set { PInvoke.TextureReplicatorSetFallOffGain(m_native, value); }
            }
        /// <summary>
        /// Random size variation (as percentage factor).
        /// </summary>
        public unsafe double RandomSize
            {
            // Random size variation is a percentage factor applied around ParticleSize.
            get { return PInvoke.TextureReplicatorGetRandomSize(m_native); }
            set { PInvoke.TextureReplicatorSetRandomSize(m_native, value); }
            }
        /// <summary>
        /// Nominal rotation angle.
        /// </summary>
        public unsafe double Rotation    
            {
            get { return PInvoke.TextureReplicatorGetRotation(m_native); }
            set { PInvoke.TextureReplicatorSetRotation(m_native, value); }
            }
        /// <summary>
        /// Random rotation angle variation.
        /// </summary>
        public unsafe double RandomRotation
            {
            get { return PInvoke.TextureReplicatorGetRandomRotation(m_native); }
            set { PInvoke.TextureReplicatorSetRandomRotation(m_native, value); }
            }
        /// <summary>
        /// Boolean option for using local or global projection.
        /// </summary>
        public unsafe bool LocalProjection
            {
            // Marshalled as a four-byte Win32 BOOL, unlike the one-byte bools in other signatures
            // here.
            [return:MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.TextureReplicatorGetLocalProjection(m_native); }
            [param:MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.TextureReplicatorSetLocalProjection(m_native, value); }
            }
        /// <summary>
        /// Boolean option for using local or global normal vector.
        /// </summary>
        public unsafe bool LocalNormalAttenuation
            {
            [return: MarshalAs(UnmanagedType.Bool)]
            get { return PInvoke.TextureReplicatorGetLocalNormalAttenuation(m_native); }
            [param: MarshalAs(UnmanagedType.Bool)]
            set { PInvoke.TextureReplicatorSetLocalNormalAttenuation(m_native, value); }
            }
        /// <summary>
        /// Sets all members to their default value.
        /// <para>
        /// defaults are - 250.0 - ParticleSize
        ///                 10.0 - FallOffBias
        ///                 25.0 - FallOffGain
        ///                  0.0 - RandomSize
        ///                  0.0 - Rotation
        ///                  0.0 - RandomRotation
        ///                FALSE - LocalProjection
        ///                FALSE - LocalNormalAttenuation
        /// </para>
        /// </summary>
        public unsafe void InitDefaults()
            {
            // Restores every member to the defaults listed above, including turning both local
            // options off.
            PInvoke.TextureReplicatorInitDefaults(m_native);
            }
        /// <summary>
        /// Compares this TextureReplicator with another.
        /// </summary>
        /// <returns>true if they are equal, false otherwise</returns>
        [return: MarshalAs(UnmanagedType.Bool)]
        public unsafe bool Equals(TextureReplicator other)
            {
            // Null never compares equal; the same instance always does without a native call.
            if (null == other)
                return false;

            if (ReferenceEquals(other, this))
                return true;

            bool retVal = PInvoke.TextureReplicatorEqual(m_native, other.m_native);

            GC.KeepAlive(other);      

            return retVal;
            }

        /// <summary>
        /// Copies the specified source.
        /// </summary>
        public unsafe void Copy(TextureReplicator source)
            {
            StatusHandler.VerifyNotNull(source, "source");
            // Overwrites all settings of this replicator with those of the non-null source.
            PInvoke.TextureReplicatorCopyFrom(m_native, source.m_native);
            GC.KeepAlive(source);
            }

        /// <summary>
        /// Adds the surface particle generator.
        /// </summary>
        public unsafe SurfaceParticleGenerator AddSurfaceParticleGenerator()
            {
            // The returned generator names this replicator as owner, so it should not be used
            // after the replicator is released.
            return new SurfaceParticleGenerator(PInvoke.TextureReplicatorAddSurfaceParticleGenerator(m_native), this);
            }

        /// <summary>
        /// Deletes the surface particle generator.
        /// </summary>
        public unsafe void DeleteSurfaceParticleGenerator()
            {
            // After this call, any SurfaceParticleGenerator wrapper obtained earlier from this
            // replicator may refer to freed native data.
            PInvoke.TextureReplicatorDeleteSurfaceParticleGenerator(m_native);
            }

        /// <summary>
        /// Releases the resources held by this replicator.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Managed cleanup on Dispose; native release only when run from the finalizer.
            if (disposing)
                DisposeManaged();
            else
                ReleaseNative();
            }

        /// <summary>
        /// Releases the resources held by this replicator.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        }
     } /* namespace Bentley.DgnPlatformNET */
