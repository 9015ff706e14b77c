/*
 * Wraps a native DgnPlatform text snippet pointer and forwards each operation, with that pointer,
 * to DgnExtendedObjectsNative.Methods. Instances come from Create, which requires both a name and
 * a file. They are released through the IDisposable pattern: Dispose(true) hands its flag to
 * Disposing and then suppresses finalization.
 */
using System;
using Bentley.DgnPlatformNET;
using Bentley.GeometryNET;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnTextSnippet : IDisposable
        {
        #region DgnTextSnippetProperty Values
        public enum DgnTextSnippetProperty
            {
            TextSnippetName = 1,
            TextSnippetText = 2,
            PROPERTY_COUNT = 3
            };
        #endregion


        private unsafe Bentley.DgnPlatform.DgnTextSnippet* m_nativeTextSnippet;
        private unsafe Bentley.Interop.MarshalingNative.ReleaseMarshaller* m_marshaller;

        public unsafe Bentley.DgnPlatform.DgnTextSnippet* GetNativeP ()
            {
            return m_nativeTextSnippet;
            }

        /// <summary>
        /// Returns null instead of throwing when either argument is null.
        /// </summary>
        public static DgnTextSnippet Create (String name, DgnFile file)
            {
            if (name != null && file != null)
                {
                return new DgnTextSnippet(name, file);
                }

            return null;
            }

        public unsafe DgnFile GetFile ()
            {
            return Convert.DgnFileToManaged (DgnExtendedObjectsNative.Methods.GetFile (m_nativeTextSnippet));
            }

        public unsafe ElementId GetID ()
            {
            ElementId id = new ElementId ();
            id.m_elementId = DgnExtendedObjectsNative.Methods.GetID (m_nativeTextSnippet);
            return id;
            }

        /// <summary>
        /// Does nothing when the text block is null or has no native object, so such a call fails
        /// silently.
        /// </summary>
        public unsafe void SetSnippetText (TextBlock snippetText)
            {
            if (null != snippetText) 
                {
                Bentley.DgnPlatform.TextBlock* nativeTextBlock = snippetText.GetNativeP ();
                if (null != nativeTextBlock)
                    DgnExtendedObjectsNative.Methods.SetSnippetText (m_nativeTextSnippet, nativeTextBlock);
                }
            }

        /// <summary>
        /// The file is first resolved to its native pointer, and the native add result is cast to
        /// BentleyStatus for the caller.
        /// </summary>
        public unsafe BentleyStatus Add (DgnFile file)
            {
            Bentley.DgnPlatform.DgnFile*  nativeDgnFileP = DgnFile.GetNativeDgnFileP (file, true);
            return (BentleyStatus)DgnExtendedObjectsNative.Methods.Add (m_nativeTextSnippet, nativeDgnFileP);
            }

        /// <summary>
        /// Copies from another snippet's native object into this one. A null source, or one with no
        /// native object, leaves this snippet unchanged.
        /// </summary>
        public unsafe void CopyValues (DgnTextSnippet fromTextSnippet)
            {
            if (null != fromTextSnippet)
                {
                Bentley.DgnPlatform.DgnTextSnippet*  nativeTextSnippet = fromTextSnippet.m_nativeTextSnippet;
                if (null != nativeTextSnippet)
                    DgnExtendedObjectsNative.Methods.CopyValues (m_nativeTextSnippet, nativeTextSnippet);
                }
            }

        public unsafe Boolean IsPersisted ()
            {
            return DgnExtendedObjectsNative.Methods.IsPersisted (m_nativeTextSnippet);
            }

        #region IDisposable Members
        /// <summary>
        /// Both branches pass the flag straight to Disposing, so explicit disposal and finalization
        /// share one routine distinguished only by that argument.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs (UnmanagedType.U1)]bool disposing)
            {
            if (disposing)
                {
                Disposing(true);
                }
            else
                {
                Disposing(false);
                }    
            }
        /// <summary>
        /// GC.SuppressFinalize stops the garbage collector from finalizing this object once
        /// Dispose(true) has run.
        /// </summary>
        public void Dispose()
            {
            Dispose (true);
            GC.SuppressFinalize(this);
            }
        #endregion
        }
    }
