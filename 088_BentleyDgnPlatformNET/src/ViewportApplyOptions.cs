namespace Bentley.DgnPlatformNET
    {
    /*=================================================================================**//**
    Options for applying OpenGL settings.
    @bsiclass
    +===============+===============+===============+===============+===============+======*/
    /// <summary>
    /// Options for applying OpenGL settings.
    /// </summary>
    public class ViewportApplyOptions
        {
        /// <summary>
        /// Raw native bytes that GetNative returns unchanged.
        /// </summary>
        byte[] m_native;

        internal byte[] GetNative ()
            {
            return m_native;
            }
        }
    }
