using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

/** @addtogroup DgnTextStyleGroup 

<!-- -------------------------------------------------------------------- -->
@beginGroup
*/

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Represents a set of indentation properties for a paragraph.
    /// </summary>
    public partial class IndentationData : IDisposable
        {
        /// <summary>
        /// The native data may belong to another object, such as ParagraphProperties.
        /// </summary>
        private unsafe DgnPlatform.IndentationData* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// This holds the owning managed object so the native data it owns stays alive while this
        /// wrapper is in use.
        /// </summary>
        private object m_container;

        #region Public API

        /// <summary>
        /// Gets the native pointer.
        /// </summary>
        /// <returns>Native pointer for this managed instance.</returns>
        public unsafe DgnPlatform.IndentationData* GetNativeP ()
            {
            return m_native;
            }

        /// <summary>
        /// Sets the indentation of the first line in a paragraph. 
        /// The first line indentation value is the indentation relative to the paragraph left margin (in meters). Left margin properties are not
        /// mutable since they are computed from cell or view attributes.
        /// </summary>
        public double FirstLineIndent
            {
            get { unsafe { return m_native->GetFirstLineIndent (); } }
            // Values are in meters and are measured from the paragraph left margin, which cannot
            // be changed here.
            set { unsafe { m_native->SetFirstLineIndent (value); } }
            }

        /// <summary>
        /// Sets the indentation of the hanging indent line(s) in a paragraph. 
        /// The hanging indentation value is the indentation relative to the paragraph left margin (in meters). Left margin properties are not
        /// mutable since they are computed from cell or view attributes.
        /// </summary>
        public double HangingIndent
            {
            get { unsafe { return m_native->GetHangingIndent (); } }
            // Like the first line indent, this is relative to the left margin and is given in
            // meters.
            set { unsafe { m_native->SetHangingIndent (value); } }
            }

        /// <summary>
        /// Obtain a list of the indentation system tab-stops in the same markup coordinates as left margin, first line indent, and hanging indent (the indentation system model). These are copies of data stored in the paragraph or text block surrounding the paragraph. This does not include text-based tabs.
        /// </summary>
        /// <returns></returns>
        public double[] GetTabStops ()
            {
            // The tab stops are copied into a new managed array, so editing the array does not
            // change the paragraph.
            unsafe { return Convert.DoubleVectorToManaged (m_native->GetTabStops ()); }
            }
        #endregion
        #region IDisposable

        /// <summary>
        /// Internal implementation of IDisposable
        /// </summary>
        /// <param name="disposing"></param>
        [HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)]bool disposing)
            {
            // The disposing and finalizing paths release native data through different helpers.
            if (disposing)
                {
                unsafe
                    {
                    DisposeNative ();
                    }
                }
            else
                {
                unsafe
                    {
                    FinalizeNative ();
                    }
                }
            }

        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            // Once disposed, the object must not be finalized again.
            GC.SuppressFinalize (this);
            }
        #endregion
        }
    }

/** @endGroup */
