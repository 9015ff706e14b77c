/*
 * Tracks whether a managed DgnAttachment still refers to live native data, and maps native
 * attachments back to their managed wrappers. The native accessors throw once m_objectIsValid is
 * false. FindManagedDgnAttachment creates a shared key on first use, reads app data from the
 * native attachment and recovers the wrapper from a GCHandle. GetManagedDgnAttachment falls back
 * to building a new wrapper. AppDataCleanup raises OnCleanup and then invalidates the wrapper,
 * while AppDataCacheRelease only raises OnCacheReleased.
 */
using System;
using MethodImplAttribute = System.Runtime.CompilerServices.MethodImplAttribute;
using MethodImplOptions = System.Runtime.CompilerServices.MethodImplOptions;


namespace Bentley.DgnPlatformNET.FileIO
    {
    
    public partial class DgnAttachment : DgnModelRef
        {
        /// <summary>
        /// Cleared by AppDataCleanup; while it is false, both native accessors throw instead of
        /// returning m_native.
        /// </summary>
        private bool m_objectIsValid;
        
        private unsafe DgnPlatform.DgnAttachment* m_native;

        private unsafe DgnAttachmentMapAppData* m_appData;

        private bool m_isOwner;

        /// <summary>
        /// Created on the first SetApplicationData call; Hashtable.Add throws if the key is already
        /// present.
        /// </summary>
        private System.Collections.Hashtable m_applicationData;
        
        public event EventHandler<System.EventArgs> OnCacheReleased;
        
        public event EventHandler<System.EventArgs> OnCleanup;

        /// <summary>
        /// Every native call in the class goes through here, so a stale wrapper fails in managed
        /// code before a pointer reaches native code.
        /// </summary>
        internal unsafe DgnPlatform.DgnAttachment* GetDgnAttachmentP()
            {
            if (false == m_objectIsValid)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new DgnPlatformNetException("Invalid DgnAttachment"));
                
            return m_native;
            }

        /// <summary>
        /// Applies the same validity check, but returns the pointer as the base DgnModelRef type.
        /// </summary>
        internal override unsafe DgnPlatform.DgnModelRef* GetNativeDgnModelRefP()
            {
            if (false == m_objectIsValid)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new DgnPlatformNetException("Invalid DgnAttachment"));
                
            return (DgnPlatform.DgnModelRef*)m_native;
            }

        internal static unsafe DgnAttachment FindManagedDgnAttachment(DgnPlatform.DgnAttachment* nativeDgnAttachment)
            {
            // The key lives in Module1.aia and is created only on the first lookup; later calls
            // reuse it.
            if (0 == (long) Module1.aia)
                {
                DgnPlatform.DgnAttachmentAppData.Key* newKey = (DgnPlatform.DgnAttachmentAppData.Key*)Module1.@new((uint)sizeof(DgnPlatform.DgnAttachmentAppData.Key));
                bool keyStored = false;
                try
                    {
                    if (0 != (long) newKey)
                        {
                        Module1.ceg((DgnPlatform.AppDataKey*)newKey );
                        Module1.aia = newKey ;
                        keyStored = true;
                        }
                    else
                        {
                        Module1.aia = null;
                        keyStored = true;
                        }
                    }
                finally
                    {
                    // keyStored stays false only if key initialization threw; the allocation is
                    // then freed so it does not leak.
                    if (!keyStored)
                        {
                        Module1.delete((void*)newKey) ;
                        }
                    }
                }
                
            var appData = (DgnAttachmentMapAppData*)Module1.ced(nativeDgnAttachment, (DgnPlatform.DgnAttachmentAppData.Key*)Module1.aia );
            
            // No app data means no wrapper has been registered for this native attachment.
            if (0 == (long) appData)
                return null;
            
            // Reads the handle value stored four bytes into the app data and resolves it through
            // GCHandle to the registered wrapper.
            return (DgnAttachment)(System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(int*)((long) appData + 4))).Target);
            }
            
        /// <summary>
        /// Reusing the registered wrapper keeps one managed object per native attachment; only an
        /// unregistered one gets a new wrapper.
        /// </summary>
        internal static unsafe DgnAttachment GetManagedDgnAttachment(DgnPlatform.DgnAttachment* nativeDgnAttachment)
            {
            DgnAttachment dgnAttachment = FindManagedDgnAttachment(nativeDgnAttachment);
            
            if (null != dgnAttachment)
                return dgnAttachment;
                
            return new DgnAttachment(nativeDgnAttachment, false);
            }
             
        internal void AppDataCleanup()
            {
            EventHandler<System.EventArgs> eventHandler;
            System.EventArgs eventArgs = System.EventArgs.Empty;
            // Copying the handler first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            eventHandler = OnCleanup;
            if (null != eventHandler)
                 eventHandler(this, eventArgs);
            
            // Handlers run while the attachment is still valid; after this, any native access
            // throws.
            m_objectIsValid = false;
            }
            
        /// <summary>
        /// Unlike AppDataCleanup, this leaves the wrapper valid.
        /// </summary>
        internal void AppDataCacheRelease()
            {
            EventHandler<System.EventArgs> eventHandler;
            System.EventArgs eventArgs = System.EventArgs.Empty;
            eventHandler = OnCacheReleased;
            if (null != eventHandler)
                 eventHandler(this, eventArgs);
            }
    }
} // end namespace
