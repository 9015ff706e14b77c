using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    internal partial class ParameterSorter : IComparer<ParameterDefinition>
        {
        /// <summary>
        /// Holds the native definitions pointer as given; lifetime is owned elsewhere.
        /// </summary>
        unsafe Bentley.DgnPlatform.IParameterDefinitions* m_defs;
        
        public unsafe ParameterSorter(Bentley.DgnPlatform.IParameterDefinitions* defs)
            {
            m_defs = defs;
            }
        }
		
    /// <summary>
	/// Represents a persistent snap path which contains everything PathGenerator::GeneratePath from the stored geometry treamConsumer interface
	/// needs to run without a live element descriptor or element handler.
	/// </summary>
	public class PersistentSnapPath
        {
		//	Declare pointer to instance of native type
		unsafe Bentley.DgnPlatform.PersistentSnapPath*		m_native;
		
		/// <summary>
		/// Exposes the native peer; it is only set by the internal pointer constructor.
		/// </summary>
		public unsafe Bentley.DgnPlatform.PersistentSnapPath* GetNativeP () {return  m_native;}
		
		//	Constructors
		public PersistentSnapPath (DgnModelRef home, AssociativePoint __unnamed001)
			{
			
			}
		/// <summary>
		/// The public constructors leave m_native unset, so only the internal constructor yields a
		/// usable native peer.
		/// </summary>
		public PersistentSnapPath (DPoint3d point)
			{
			
			}
		public PersistentSnapPath (PersistentSnapPath other)
			{
			
			}
		public PersistentSnapPath (DgnModelRef home, PersistentElementPath __unnamed001)
			{
			
			}
		public PersistentSnapPath (DgnModelRef home, SnapPath __unnamed001)
			{
			
			}
		public PersistentSnapPath (DgnModelRef home)
			{
			
			}
	
		/// <summary>
		/// Wraps an existing native path without copying it; the caller owns its lifetime.
		/// </summary>
		internal unsafe PersistentSnapPath (Bentley.DgnPlatform.PersistentSnapPath* peer)
			{
			m_native = peer;
			}
		
		//	Public properties

		/// <summary>Test whether a PersistentSnapPath is valid.</summary>
		public unsafe bool IsValid
			{
			[return: MarshalAs (UnmanagedType.U1) ]
			get {return PersistentSnapPathNetLib.IsValid (m_native);}
			}
		
		/// <summary>True for PSP_PathType_BASEPATH_TARGETPATH, false for PSP_PathType_BASEPATH.</summary>
		public unsafe bool HasTwoPaths
			{
			[return: MarshalAs (UnmanagedType.U1) ]
			get {return PersistentSnapPathNetLib.HasTwoPaths (m_native);}
			}
		
		/// <summary>True for PSP_PathType_BASEPATH_TARGETPATH and PSP_PathType_BASEPATH_TARGETOFFSET, false for other path types.</summary>
		public unsafe bool IsTargetAvailable
			{
			[return: MarshalAs (UnmanagedType.U1) ]
			get {return PersistentSnapPathNetLib.IsTargetAvailable (m_native);}
			}

		/// <summary>True means the XYZ from snap has been copied into the PersistentSnapPath. Otherwise only a GUID was used.
		/// This determines which constructor to call when restoring the ElementPath.</summary>
		public unsafe bool IsStaticDPoint3d
			{
			[return: MarshalAs (UnmanagedType.U1) ]
			get {return PersistentSnapPathNetLib.get_IsStaticDPoint3d (m_native);}
			}

		/// <summary>Utility method intended for use during PreprocessCopy. Get pointers to embedded ElementRefs so they can be preprocessed, too.
		/// Shouldn't be called when using associative point snaps.</summary>
		public StatusInt OnPreprocessCopy (Elements.Element hostElement, ElementCopyContext context, PersistentElementPath.CopyOption opt)
            {
            // Always returns Success regardless of input.
            return StatusInt.Success;
            }

		/// <summary>When using an associative point snap return FALSE for a pure copy (or create tool based on selection set), because
		/// we don't need to replace a copy of association. Called only by a "real" application (ie: simple pass through is HOST_FOR_PROXY_USE).</summary>
		public StatusInt OnPreprocessCopyRemapIds (Elements.Element hostElement, [MarshalAs (UnmanagedType.U1) ] bool unused)
            {
            // Always returns Success regardless of input.
            return StatusInt.Success;
            }
      
        public unsafe bool DoDeepCopy
            {            
            [return: MarshalAs (UnmanagedType.U1) ]
            get
                { return PersistentSnapPathNetLib.DoDeepCopy (m_native); }
                
            [param:MarshalAs (UnmanagedType.U1) ]
            set 
                { PersistentSnapPathNetLib.SetDeepCopy (m_native, value); }
            }
        
        //	Public methods
		/// <summary>Reset PersistentSnapPath to an invalid state.</summary>
		public unsafe void Clear ()
            {
            PersistentSnapPathNetLib.Clear (m_native);
            }
				
		/// <summary>Initialize from a SnapPath.</summary>
		public unsafe StatusInt FromSnapPath (Bentley.DgnPlatformNET.SnapPath path)
		    {
		    StatusInt status = new StatusInt();
		    
		    // The path must not be null; it is dereferenced with no check.
		    Bentley.DgnPlatform.SnapPath* pPath = path.GetNativeSnapPathP();
		    status.m_status = PersistentSnapPathNetLib.FromSnapPath (m_native, pPath);
		    
		    // Keeps path alive until the native call has finished with its pointer.
		    System.GC.KeepAlive(path);
		    return status;
		    }

		/// <summary>Prepare a PersistentSnapPath to be reused on a different set of element(s).</summary>
		public unsafe void SetHomeModelRef (DgnModelRef m)
			{
			// Unlike the IsInFile calls, which pass false, this passes true to the model-ref
			// lookup.
			Bentley.DgnPlatform.DgnModelRef* pDgnModel = DgnModelRef.GetNativeDgnModelRefP (m, true);			
			PersistentSnapPathNetLib.SetHomeModelRef (m_native, pDgnModel);
			System.GC.KeepAlive (m);
			}

		/// <summary>Get the DgnModel from the home file.</summary>
		public unsafe DgnModelRef GetHomeModelRef ()
			{
			return Convert.DgnModelRefToManaged (PersistentSnapPathNetLib.GetHomeDgnModelRef (m_native));
			}
		}
	};
