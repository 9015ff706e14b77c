using System;
using System.Security;
using System.Runtime.InteropServices;

using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Represents a wrapper for the LxoSetup object.
    /// </summary>
    public partial class LxoSetup : IDisposable
        {
        /// <summary>
        /// All members pass m_native straight to native code; once disposed the pointer must not be
        /// used.
        /// </summary>
        unsafe Bentley.DgnPlatform.LxoSetup* m_native = null;
        unsafe ReleaseMarshaller* m_marshaller = null;        
        
        internal unsafe Bentley.DgnPlatform.LxoSetup* GetNativeP () { return m_native; }
        
        /// <summary>
        /// Retrieve the name of the LxoSetup object
        /// </summary>
        public unsafe string Name
            {
            get { return Convert.WStringToManaged (Bentley.DgnPlatform.LxoSetupNetLib.GetName ((Bentley.DgnPlatform.RenderStore*)m_native)); }
            }
						
		/// <summary>
		/// Retrieve the DgnFile associated with this LxoSetup object
		/// </summary>
		public unsafe DgnFile GetFile()
			{
			return DgnFile.GetManagedDgnFile (Bentley.DgnPlatform.LxoSetupNetLib.GetFile ((Bentley.DgnPlatform.RenderStore*)m_native));
			}
			
		/// <summary>
		/// Determine if this LxoSetup object is in the specified DgnFile (i.e. has the same unique ID)
		/// </summary>
		[return: MarshalAs (UnmanagedType.U1) ]
		public unsafe bool IsInFile (DgnFile dgnFile)
			{
            Bentley.DgnPlatform.DgnFile* pNative = DgnFile.GetNativeDgnFileP (dgnFile, false);
			// Keeps dgnFile alive after its native pointer has been taken.
			System.GC.KeepAlive (dgnFile);
			return Bentley.DgnPlatform.LxoSetupNetLib.IsInFile ((Bentley.DgnPlatform.RenderStore*)m_native, pNative);
			}        
			
		/// <summary>
		/// Compare this to another LxoSetup object, to determine if they are effectively equal
		/// </summary>
		[return: MarshalAs (UnmanagedType.U1) ]
		public unsafe bool Equals (LxoSetup other, [MarshalAs (UnmanagedType.U1) ] bool testSettingsOnly)
            {
            // Null is never equal; the same reference is always equal, without a native call.
            if (null == other)
                return false;
                
            if ((object)other == (object)this)
                return true;
                            
            bool areEquivalent = Bentley.DgnPlatform.LxoSetupNetLib.Equals (m_native, (Bentley.DgnPlatform.RenderStore*)other.m_native, testSettingsOnly);
			// Keeps the other wrapper alive through the native comparison.
			System.GC.KeepAlive (other);
            return areEquivalent;
			}        
        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1) ] bool disposing)
            {
            // True comes from Dispose(), false from finalization.
            if (disposing)
                {
                _DisposeManaged();
                }
            else
                {
                _DisposeUnmanaged();
                }
            }
        public void Dispose()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        }    
 
    
    /// <summary>
    /// A collection of LxoSetup objects. Also contains methods for Import/Export of LxoSetup and other interactions.
    /// </summary>
    public class LxoSetupManager
        {
        private unsafe static LxoSetupEventHandler* s_nativeEventHandlerP = null;
        
        public static OnLxoSetupAddedEventHandler s_psOnLxoSetupAdded = null;
        public static OnLxoSetupAddedToFileEventHandler s_psOnLxoSetupAddedToFile =  null;
        public static OnLxoSetupRemovedEventHandler s_psOnLxoSetupRemoved = null;
        public static OnLxoSetupModifiedEventHandler s_psOnLxoSetupModified = null;
        
        /// <summary>
        /// Setup stays reachable until every handler has returned.
        /// </summary>
        internal static void AnnounceLxoSetupAdded (LxoSetup setup)
            {				
            raise_OnLxoSetupAdded (setup);
			System.GC.KeepAlive (setup);
            }
            
        internal static void AnnounceLxoSetupAddedToFile (LxoSetup setup)
            {				
            raise_OnLxoSetupAddedToFile (setup);
			System.GC.KeepAlive (setup);
            }
			
        internal static void AnnounceLxoSetupRemoved (LxoSetup setup)
            {				
            raise_OnLxoSetupRemoved (setup);
			System.GC.KeepAlive (setup);
            }
            
        internal static void AnnounceLxoSetupModified (LxoSetup setup)
            {				
            raise_OnLxoSetupModified (setup);
			System.GC.KeepAlive (setup);
            }
			
        /// <summary>
        /// An LxoSetup object was added to the current component library.
        /// </summary>
        public static event OnLxoSetupAddedEventHandler OnLxoSetupAdded
            {
            // Only one subscriber is allowed; a second add throws OverflowException until the
            // first is removed.
            add
                {
                if (null != s_psOnLxoSetupAdded)
                    throw new OverflowException();
                s_psOnLxoSetupAdded += value;
                }
            remove
                {
                s_psOnLxoSetupAdded -= value;
                }
            }
            
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public static void raise_OnLxoSetupAdded (LxoSetup setup)
            {
            if (null != s_psOnLxoSetupAdded)
                {
                s_psOnLxoSetupAdded (setup);
                }
            }
            
        /// <summary>
        /// An LxoSetup object was added to a DgnFile from an external component library.
        /// </summary>
        public static event OnLxoSetupAddedToFileEventHandler  OnLxoSetupAddedToFile
            {
            // Single-subscriber rule: adding while a handler is attached throws.
            add
                {
                if (null != s_psOnLxoSetupAddedToFile)
                    throw new OverflowException();
                    
                s_psOnLxoSetupAddedToFile += value;
                 }
            remove
                {
                s_psOnLxoSetupAddedToFile -= value;
                }
            }
            
        public static void raise_OnLxoSetupAddedToFile (LxoSetup setup)
            {
            if (null != s_psOnLxoSetupAddedToFile)
                {
                s_psOnLxoSetupAddedToFile (setup);
                }
            }
            
        /// <summary>
        /// An LxoSetup object was removed from the current component library.
        /// </summary>        
        public static event OnLxoSetupRemovedEventHandler OnLxoSetupRemoved
            {
            // Single-subscriber rule: adding while a handler is attached throws.
            add
                {
                if (null != s_psOnLxoSetupRemoved)
                    throw new OverflowException();
                s_psOnLxoSetupRemoved += value;
                }
            remove
                {
                s_psOnLxoSetupRemoved -= value;
                }
            }
            
        public static void raise_OnLxoSetupRemoved (LxoSetup setup)
            {
            if (null != s_psOnLxoSetupRemoved)
                {
                s_psOnLxoSetupRemoved (setup);
                }
            }
        
        /// <summary>
        /// An LxoSetup object was modified.
        /// </summary>
        public static event OnLxoSetupModifiedEventHandler OnLxoSetupModified
            {
            // Single-subscriber rule: adding while a handler is attached throws.
            add
                {
                if (null != s_psOnLxoSetupModified)
                    throw new OverflowException();
                s_psOnLxoSetupModified += value;
                }
            remove
                {
                s_psOnLxoSetupModified -= value;
                }
            }
            
        public static void raise_OnLxoSetupModified (LxoSetup setup)
            {
            if (null != s_psOnLxoSetupModified)
                {
                s_psOnLxoSetupModified (setup);
                }
            }
        
        ///<summary>Import an Lxo setup (for CUI UI).</summary>
		public static unsafe RenderStoreImportStatus ImportLxoSetup (DgnFile sourceDgnFile, DgnFile destinationDgnFile, int sourceIndex, out int destinationIndex)
			{
            Bentley.DgnPlatform.DgnFile* sourcePNative = DgnFile.GetNativeDgnFileP (sourceDgnFile, false);
            Bentley.DgnPlatform.DgnFile* destPNative = DgnFile.GetNativeDgnFileP (destinationDgnFile, false);
            
            // One stack int, zeroed, so the out value is defined before return.
            int* pNewId = stackalloc int[1];
            pNewId[0] = 0;

			// The native import writes the new setup's index into pNewId, which becomes
			// destinationIndex after this call.
			RenderStoreImportStatus result = (RenderStoreImportStatus)LxoSetupNetLib.ImportLxoSetup (LxoSetupNetLib.GetSetupManager (), sourcePNative, destPNative, sourceIndex, pNewId);
            destinationIndex = pNewId[0];
                        
			// Both files stay reachable until the native import has used their pointers.
			System.GC.KeepAlive (sourceDgnFile);
			System.GC.KeepAlive (destinationDgnFile);
			
			return result;		
			}
		
		///<summary>Get name of current Lxo setup (for CUI UI).</summary>
		public static unsafe string GetCurrentSetupName()
			{
			// Name read from the shared setup manager, converted from the native string.
			return Convert.ToManaged (LxoSetupNetLib.GetCurrentSetupName (LxoSetupNetLib.GetSetupManager ()));
			}
        }        
    };
