using System;
using System.Linq;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Manages the lifecycle of a native C++ TagReportTemplate.
    /// NOTE: This class should NOT be directly instantiated by end-users, it should only be
    /// created by the API using the static methods.
    /// </summary>
    public partial class TagReportTemplate : IDisposable
        {
        private unsafe Bentley.DgnPlatform.TagReportTemplate* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Return the native C++ TagReportTemplate. 
        /// </summary>
        internal unsafe Bentley.DgnPlatform.TagReportTemplate* GetNative()
            {
            // The returned pointer is still owned by this object and is invalid after Dispose.
            return m_native;
            }

        /// <summary>
        /// The name of the tagset to use.
        /// </summary>
        public unsafe string           TagSetName
            {
            get
                {
                   // Copies the native characters into a managed string, so the value stays valid
                   // after the template is released.
                   return new string(TagReportTemplate.EntryPointAccessors.TagReportTemplate_getTagSetName(m_native));
                }
            }
        /// <summary>
        /// The name of the template to use.
        /// </summary>
        public unsafe string          ReportName
            {
            get
                {
                return new string(TagReportTemplate.EntryPointAccessors.TagReportTemplate_getReportName(m_native));
                }
            }
        /// <summary>
        /// True if the report should contain non-tagged (but ignored) elements.
        /// </summary>
        public unsafe bool           IncludesNonTaggedElements
            {
            get
                {
                return TagReportTemplate.EntryPointAccessors.TagReportTemplate_includesNonTaggedElements(m_native);
                }
            }

        /// <summary>
        /// Releases the native template.
        /// </summary>
        /// <param name="disposing">True when called from Dispose, false when called from the finalizer.</param>
        protected virtual void Dispose(bool disposing)
            {
            // An explicit Dispose destroys the native template, while the finalizer takes a
            // separate finalize path.
            if (disposing)
                DestroyNative();
            else
                FinalizeNative();
            }

        /// <summary>
        /// Releases all resources used by this TagReportTemplate.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            // After an explicit destroy, the finalizer must not release the template a second
            // time.
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Releases the native template when the object was not disposed.
        /// </summary>
        ~TagReportTemplate()
            {
            Dispose(false);
            }
        } // TagReportTemplate

    } // Bentley.DgnPlatformNET
