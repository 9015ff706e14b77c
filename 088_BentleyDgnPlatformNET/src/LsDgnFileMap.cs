namespace Bentley.DgnPlatformNET
    {
    // Disable warning for unused private field m_conatiner, which is used to tie the lifetime of the native object 
    // to its container like wrapper
    #pragma warning disable 0169

    public partial class LsDgnFileMap : LsMap
        {
        /// <summary>
        /// Holds the owning file so the file stays alive while this map is in use.
        /// </summary>
        private DgnFile m_container = null;

        public DgnFile GetDgnFile ()
            {
            return m_container;
            }

        }
    }
