namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// TransformInfo managed-object wraps the TransformInfo unmanaged-object.
    /// </summary>
    public class TransformInfo
    {
        /// <summary>
        /// An opaque 192-byte buffer standing for the native object's storage; managed code never
        /// reads its contents.
        /// </summary>
        private byte[] m_native;
        private void Initialize()
        {
            // The null check makes repeated calls harmless, so an existing buffer is never
            // replaced.
            if (m_native == null)
                m_native = new byte[192];
        }

        public TransformInfo()
        {
            Initialize();
        }
    }
}
