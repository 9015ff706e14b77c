using System;
namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Class for a list of XmlFragments.
    /// Call Dispose() when done to free unmanaged resources.
    /// </summary>
    public partial class XmlFragmentList : System.IDisposable
    {
        /// <summary>
        /// The native list peer; the methods below forward to it.
        /// </summary>
        private unsafe Bentley.DgnPlatform.XmlFragmentList* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe Bentley.DgnPlatform.XmlFragmentList* GetNativeP()
        {
            return m_native;
        }

        /// <summary>
        /// Wraps an existing native list through InitFromPeer.
        /// </summary>
        internal unsafe XmlFragmentList(Bentley.DgnPlatform.XmlFragmentList* peer)
        {
            InitFromPeer(peer);
        }

        /// <summary>
        /// Appends xmlFragment to this XML fragment list.
        /// </summary>
        /// <param name="xmlFragment">XML fragment to add to the end of this list.</param>
        /// <returns>SUCCESS or ERROR</returns>
        public unsafe StatusInt Append(XmlFragment xmlFragment)
        {
            // The fragment's native pointer is handed to the native list; the managed fragment is
            // kept alive only for the duration of the call.
            var xmlFragmentNP = xmlFragment.GetNativeP();
            int ret;

            ret = XmlFragmentListInterop.ImportMethod4(this.m_native, xmlFragmentNP);

            System.GC.KeepAlive(xmlFragment);

            StatusInt status;
            status.m_status = ret;
            return status;
        }

        /// <summary>
        /// Adds xmlFragment to the head of this XML fragment list.
        /// </summary>
        /// <param name="xmlFragment">XML fragment to add to the head of this list.</param>
        /// <returns>SUCCESS or ERROR</returns>
        public unsafe StatusInt Prepend(XmlFragment xmlFragment)
        {
            // Same pattern as Append, but inserts at the head so existing indices shift by one.
            var xmlFragmentNP = xmlFragment.GetNativeP();
            int ret;

            ret = XmlFragmentListInterop.ImportMethod6(this.m_native, xmlFragmentNP);

            System.GC.KeepAlive(xmlFragment);

            StatusInt status;
            status.m_status = ret;
            return status;
        }

        /// <summary>
        /// Removes the XML fragment at the specified index from this list.
        /// </summary>
        /// <param name="index">The zero-relative index of the XML fragment to remove.</param>
        /// <returns>SUCCESS or ERROR</returns>
        public unsafe StatusInt Remove(uint index)
        {
            // The index is zero-based; an out-of-range index is reported through the returned
            // status rather than an exception.
            var ret = XmlFragmentListInterop.ImportMethod7(this.m_native, index);

            StatusInt status;
            status.m_status = ret;
            return status;
        }

        /// <summary>
        /// Gets the number of XML fragments in this list.
        /// </summary>
        /// <returns>The number of XML fragments in this list.</returns>
        public unsafe uint GetCount()
        {
            var ret = XmlFragmentListInterop.ImportMethod9(this.m_native);

            // The cast is to the uint the public signature exposes.
            return (uint)ret;
        }

        /// <summary>
        /// Releases all resources used by the XmlFragmentList object.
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
            // Only one of the two release paths runs per call.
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
