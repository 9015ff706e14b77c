/*
 * Wraps a native Lxo environment and exposes its validity, enabled state, name, file and
 * equivalence test through LxoEnvironmentNetLib calls. LxoEnvironmentManager holds one static
 * delegate field per change kind (added, added to file, removed, modified). The event accessors
 * allow at most one subscriber per event. Internal Announce methods call the matching raise
 * method, which invokes the stored delegate only when one is present. The manager also reports the
 * current environment's name by taking the native current environment and converting its name to a
 * managed string.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.Exceptions;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Represents a wrapper for the native LxoEnvironment type.
    /// </summary>
    public partial class LxoEnvironment : IDisposable
        {
        /// <summary>
        /// Native environment that every member forwards to; members pass it on without a null
        /// check.
        /// </summary>
        unsafe Bentley.DgnPlatform.LxoEnvironment* m_native = null;
        unsafe ReleaseMarshaller* m_marshaller = null;        
     
        internal unsafe Bentley.DgnPlatform.LxoEnvironment* GetNativeP () { return m_native; }
        
        /// <summary>
        /// Test if this Lxo environment is valid
        /// </summary>
        public unsafe bool IsValid
            {
            // The bool is marshalled as a single byte to match the native boolean.
            [return: MarshalAs (UnmanagedType.U1) ]
            get
                { return LxoEnvironmentNetLib.IsValid (m_native); }
            }
            
        /// <summary>
        /// Test if this Lxo environment is enabled. You can turn this Lxo environment on or off it using this call.
        /// </summary>
        public unsafe bool IsEnabled
            {
            [return: MarshalAs (UnmanagedType.U1) ]
            get
                { return LxoEnvironmentNetLib.IsEnabled (m_native); }
                
            // The value goes straight to SetEnabled with no IsValid check, so an invalid
            // environment can still be switched on or off.
            [param: MarshalAs (UnmanagedType.U1) ]
            set
                { LxoEnvironmentNetLib.SetEnabled (m_native, value); }
            }
            
        /// <summary>
        /// Retrieve the name of the Lxo environment object
        /// </summary>
        public unsafe string Name
            {
            // Name, GetFile, IsInFile and Equals all view the environment through a RenderStore*
            // cast before calling native code.
            get { return Convert.WStringToManaged (LxoEnvironmentNetLib.GetName ((Bentley.DgnPlatform.RenderStore*)m_native)); }
            }
		  			   	
		/// <summary>
		/// Retrieve the DgnFile associated with this Lxo environment object
		/// </summary>
		public unsafe DgnFile GetFile()
			{
			// The native file pointer is turned into a managed DgnFile by
			// DgnFile.GetManagedDgnFile.
			return DgnFile.GetManagedDgnFile (LxoEnvironmentNetLib.GetFile ((Bentley.DgnPlatform.RenderStore*)m_native));
			}
			
		/// <summary>
		/// Determine if this Lxo environment object is in the specified DgnFile (i.e. has the same unique ID)
		/// </summary>
		[return: MarshalAs (UnmanagedType.U1) ]
		public unsafe bool IsInFile (DgnFile dgnFile)
			{
            // The managed file is resolved to its native pointer first, and the membership test
            // then works on native pointers only.
            Bentley.DgnPlatform.DgnFile* pNative = DgnFile.GetNativeDgnFileP (dgnFile, false);
			System.GC.KeepAlive (dgnFile);
			return LxoEnvironmentNetLib.IsInFile ((Bentley.DgnPlatform.RenderStore*)m_native, pNative);
			}        
			
		/// <summary>
		/// Compare this to another LxoEnvironment object, to determine if they are effectively equal
		/// </summary>
		[return: MarshalAs (UnmanagedType.U1) ]
		public unsafe bool Equals (LxoEnvironment other, [MarshalAs (UnmanagedType.U1) ] bool testSettingsOnly)
            {
            // Null yields false and the same reference yields true without a native call; only
            // distinct wrappers are compared natively, and testSettingsOnly affects only that
            // native comparison.
            if (null == other)
                return false;
                
            if ((object)other == (object)this)
                return true;
                            
            bool areEquivalent = LxoEnvironmentNetLib.Equals ((Bentley.DgnPlatform.RenderStore*)m_native, (Bentley.DgnPlatform.RenderStore*)other.m_native, testSettingsOnly);
			System.GC.KeepAlive (other);
            return areEquivalent;
			}        
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1) ] bool disposing)
            {
            // Explicit disposal takes the managed branch and the false path takes the unmanaged
            // one; the two never both run in one call.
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
            // After this call the runtime no longer calls this object's finalizer.
            GC.SuppressFinalize (this);
            }
        }    
 
    
    /// <summary>
    /// A collection of LxoEnvironment objects.
    /// </summary>
    public class LxoEnvironmentManager
        {
        public static unsafe LxoEnvironmentEventHandler* s_nativeEventHandlerP = null;
        /// <summary>
        /// Each field holds the single subscriber for one event, or null when none is registered.
        /// Because the fields are public, assigning them directly bypasses the single-subscriber
        /// check in the event accessors.
        /// </summary>
        public static OnLxoEnvironmentAddedEventHandler s_psOnLxoEnvironmentAdded = null;
        public static OnLxoEnvironmentAddedToFileEventHandler s_psOnLxoEnvironmentAddedToFile = null;
        public static OnLxoEnvironmentRemovedEventHandler s_psOnLxoEnvironmentRemoved = null;
        public static OnLxoEnvironmentModifiedEventHandler s_psOnLxoEnvironmentModified = null;
        
        /// <summary>
        /// Raises the event, then keeps the setup reachable until the handler has returned, so the
        /// wrapper is not collected while the handler may still be using it.
        /// </summary>
        internal static void AnnounceLxoEnvironmentAdded (LxoEnvironment setup)
            {				
            raise_OnLxoEnvironmentAdded (setup);
			System.GC.KeepAlive (setup);
            }
        internal static void AnnounceLxoEnvironmentAddedToFile (LxoEnvironment setup)
            {				
            raise_OnLxoEnvironmentAddedToFile (setup);
			System.GC.KeepAlive (setup);
            }			
        internal static void AnnounceLxoEnvironmentRemoved (LxoEnvironment setup)
            {				
            raise_OnLxoEnvironmentRemoved (setup);
			System.GC.KeepAlive (setup);
            }
        internal static void AnnounceLxoEnvironmentModified (LxoEnvironment setup)
            {				
            raise_OnLxoEnvironmentModified (setup);
			System.GC.KeepAlive (setup);
            }						
        /// <summary>
        /// An LxoEnvironment object was added to the current component library.
        /// </summary>
        public static event OnLxoEnvironmentAddedEventHandler OnLxoEnvironmentAdded
            {
            add
                {
                // Only one handler may be registered at a time: adding A succeeds, adding B then
                // throws OverflowException, and after A is removed the field is null again, so B
                // can be added.
                if (null != s_psOnLxoEnvironmentAdded)
                    throw new OverflowException();
                s_psOnLxoEnvironmentAdded += value;
                }
            remove
                {
                // Removing the only handler sets the field back to null, which reopens the add
                // accessor and makes the raise method a no-op.
                s_psOnLxoEnvironmentAdded -= value;
                }
            }
        public static void raise_OnLxoEnvironmentAdded (LxoEnvironment setup)
            {
            // With no subscriber, raising does nothing instead of throwing a
            // NullReferenceException.
            if (null != s_psOnLxoEnvironmentAdded)
                {
                s_psOnLxoEnvironmentAdded (setup);
                }
            }
            
        /// <summary>
        /// An LxoEnvironment object was added to a DgnFile from an external component library.
        /// </summary>
        public static event OnLxoEnvironmentAddedToFileEventHandler  OnLxoEnvironmentAddedToFile
            {
            add
                {
                // Same single-subscriber rule as OnLxoEnvironmentAdded: a second add throws until
                // the first handler is removed.
                if (null != s_psOnLxoEnvironmentAddedToFile)
                    throw new OverflowException();
                    
                s_psOnLxoEnvironmentAddedToFile += value;
                }
            remove
                {
                s_psOnLxoEnvironmentAddedToFile -= value;
                }
            }
            
        public static void raise_OnLxoEnvironmentAddedToFile (LxoEnvironment setup)
            {
            if (null != s_psOnLxoEnvironmentAddedToFile)
                {
                s_psOnLxoEnvironmentAddedToFile (setup);
                }
            }
            
        /// <summary>
        /// An LxoEnvironment object was removed from the current component library.
        /// </summary>        
        public static event OnLxoEnvironmentRemovedEventHandler OnLxoEnvironmentRemoved
            {
            add
                {
                if (null != s_psOnLxoEnvironmentRemoved)
                    throw new OverflowException();
                s_psOnLxoEnvironmentRemoved += value;
                }
            remove
                {
                s_psOnLxoEnvironmentRemoved -= value;
                }
            }
            
        public static void raise_OnLxoEnvironmentRemoved (LxoEnvironment setup)
            {
            if (null != s_psOnLxoEnvironmentRemoved)
                {
                s_psOnLxoEnvironmentRemoved (setup);
                }
            }
        
        /// <summary>
        /// An LxoEnvironment object was modified.
        /// </summary>
        public static event OnLxoEnvironmentModifiedEventHandler OnLxoEnvironmentModified
            {
            add
                {
                if (null != s_psOnLxoEnvironmentModified)
                    throw new OverflowException();
                s_psOnLxoEnvironmentModified += value;
                }
            remove
                {
                s_psOnLxoEnvironmentModified -= value;
                }
            }
            
        public static void raise_OnLxoEnvironmentModified (LxoEnvironment setup)
            {
            if (null != s_psOnLxoEnvironmentModified)
                {
                s_psOnLxoEnvironmentModified (setup);
                }
            }

		///<summary>Get name of current Lxo environment (for CUI UI).</summary>
		public static unsafe string GetCurrentSetupName()
			{
			// Fetches the native current environment, passes it to GetCurrentName, and converts
			// the resulting native string with Convert.ToManaged.
			return Convert.ToManaged (LxoEnvironmentNetLib.GetCurrentName (LxoEnvironmentNetLib.GetCurrent ()));
			}
        }
    };
