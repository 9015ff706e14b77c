using System;
namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Class for a text string holding XML data.
    /// Call Dispose() when done to free unmanaged resources.
    /// </summary>
    public partial class XmlFragment : System.IDisposable
    {
        /// <summary>
        /// The native XML fragment that every accessor below forwards to.
        /// </summary>
        private unsafe Bentley.DgnPlatform.XmlFragment* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe Bentley.DgnPlatform.XmlFragment* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Wraps an existing native fragment; InitFromPeer decides how ownership and release are
        /// set up.
        /// </summary>
        internal unsafe XmlFragment(Bentley.DgnPlatform.XmlFragment* peer)
        {
            InitFromPeer(peer);
        }

        /// <summary>
        /// Gets or sets the registered application ID (formerly AppId). Contact the vendor to acquire your ID.
        /// </summary>
        public unsafe System.UInt16 AppID
        {
            get
            {
                // AppID is 16 bits wide, so valid values run from 0 to 65535.
                return XmlFragmentInterop.ImportMethod11(m_native);
            }

            set
            {
                XmlFragmentInterop.ImportMethod53(m_native, value);
            }
        }

        /// <summary>
        /// Gets or sets the optional "type" of the XML fragment. This value must be these specific values for the stated purpose:
        /// 0: no specific purpose
        /// 1: AccuDraw property pane extension: INtAccuDrawFeatureExtension
        /// 2: AccuDraw compass extension: INtAccuDrawToolExtension
        /// 3: reserved
        /// 4: AccuSnap status/option button extension: INtAccuSnapModeSelectExtension
        /// 5: "Auto" XAttribute - managed with schema support
        /// 6: File header XAttribute - managed with schema support
        /// </summary>
        public unsafe System.UInt16 AppType
        {
            get
            {
                // AppType is stored as a raw number; the meanings listed in the summary are not
                // enforced by this setter.
                return XmlFragmentInterop.ImportMethod13(m_native);
            }

            set
            {
                XmlFragmentInterop.ImportMethod51(m_native, value);
            }
        }

        /// <summary>
        /// Gets the schema URN, without file name extension or domain. This value may represent a resolvable URI in a future version of MicroStation.
        /// </summary>
        public unsafe string SchemaURN
        {
            get
            {
                // Each get converts the native string into a new managed string, so callers should
                // cache the result rather than read it repeatedly in a loop.
                return Bentley.DgnPlatformNET.Convert.ToManaged(XmlFragmentInterop.ImportMethod15(m_native));
            }
        }

        /// <summary>
        /// Gets the XML text data.
        /// </summary>
        public unsafe string Text
        {
            get
            {
                // Converted on every access, the same as SchemaURN.
                return Bentley.DgnPlatformNET.Convert.ToManaged(XmlFragmentInterop.ImportMethod17(m_native));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the XML data is compressed.
        /// </summary>
        public unsafe bool IsCompressed
        {
            get
            {
                return XmlFragmentInterop.ImportMethod14(m_native);
            }

            set
            {
                XmlFragmentInterop.ImportMethod52(m_native, value);
            }
        }

        /// <summary>
        /// Releases all resources used by the XmlFragment object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this object, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Explicit Dispose takes the DoDispose path only; the finalizer takes the unmanaged
            // path.
            if (disposing)
            {
                DoDispose();
                return;
            }

            unsafe
            {
                DoUnmanagedDispose();
            }
        }
    }
}
