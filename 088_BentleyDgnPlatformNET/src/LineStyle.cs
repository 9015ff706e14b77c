/*
 * Wraps three native 3D-printing objects, a printer specification, a printer material and a 3D
 * printer profile, each holding a pointer to its native counterpart and forwarding every property
 * read, write, copy and comparison to the matching NetLib function. Printer3DProfile returns its
 * printer as a newly built PrinterSpecification wrapper, and reaches its name, file, index and
 * file-membership test through a RenderStore pointer cast. Each class follows the same pattern:
 * Equals handles null and self-comparison in managed code before asking the native side. Dispose
 * chooses between managed and unmanaged cleanup and then suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {				
	public partial class PrinterSpecification : IDisposable
		{
		/// <summary>
		/// Native object that every member below passes on; no member here checks it for null
		/// before the native call.
		/// </summary>
		unsafe Bentley.DgnPlatform.PrinterSpecification*   m_native = null;
        unsafe ReleaseMarshaller*    m_marshaller = null;        
     
        internal unsafe Bentley.DgnPlatform.PrinterSpecification* GetNativeP () { return m_native; }
                
        /// <summary>
        /// The casts convert between the managed and native enums by underlying integer value, so
        /// both must keep the same numbering for a value to round-trip.
        /// </summary>
        public unsafe PrintVolumeOrigin PrintVolumeOrigin
            {
            get
                { return (PrintVolumeOrigin)(PrinterSpecificationNetLib.GetPrintVolumeOrigin (m_native)); }
                
            set
                { PrinterSpecificationNetLib.SetPrintVolumeOrigin (m_native, (Bentley.DgnPlatform.PrinterSpecification.PrintVolumeOrigin)value); }
            }            
            
		public unsafe void Clone (PrinterSpecification other)
			{
            // A null argument makes the call do nothing and leaves this object unchanged, rather
            // than throwing.
            if (null != other)
                {
			    PrinterSpecificationNetLib.Clone (m_native, other.m_native);
				// Keeps the other wrapper reachable until the native call has returned, so it
				// cannot be collected while its native pointer is still in use.
				System.GC.KeepAlive (other);
                }
			}
		
		[return: MarshalAs (UnmanagedType.U1) ]
		public unsafe bool Equals (PrinterSpecification other)
            {
            // Null yields false and the same reference yields true without crossing into native
            // code; only distinct wrappers reach the native comparison.
            if (null == other)
                return false;
                
            if ((object)other == (object)this)
                return true;
                            
            // Equivalence is decided natively, so two separate wrappers can compare equal.
            bool areEquivalent = PrinterSpecificationNetLib.Equals (m_native, other.m_native);
			System.GC.KeepAlive (other);
            return areEquivalent;
			}
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1) ] bool disposing)
            {
            // Exactly one branch runs: an explicit Dispose passes true and reaches
            // _DisposeManaged, while false reaches _DisposeUnmanaged.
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
            // Once Dispose(true) has run, the runtime no longer calls this object's finalizer, so
            // the object does not reach the false branch later through finalization.
            GC.SuppressFinalize (this);
            }
        }
        

	public partial class PrinterMaterial : IDisposable
		{
		unsafe Bentley.DgnPlatform.PrinterMaterial*   m_native = null;
        unsafe ReleaseMarshaller*    m_marshaller = null;        
     
        internal unsafe Bentley.DgnPlatform.PrinterMaterial* GetNativeP () { return m_native; }
         
        /// <summary>
        /// Values pass straight through with no range check here, so zero or negative diameters
        /// reach the native object unchanged.
        /// </summary>
        public unsafe double FilamentDiameter
            {
            get
                { return PrinterMaterialNetLib.GetFilamentDiameter (m_native); }

            set 
                { PrinterMaterialNetLib.SetFilamentDiameter (m_native, value); }
            }
            
        public unsafe double MinimumWallThickness
            {
            get
                { return PrinterMaterialNetLib.GetMinimumWallThickness (m_native); }

            set 
                { PrinterMaterialNetLib.SetMinimumWallThickness (m_native, value); }
            }
                        
        /// <summary>
        /// Read-only, and converted into a new managed RgbFactor on each read.
        /// </summary>
        public unsafe Bentley.GeometryNET.RgbFactor DiffuseColor
            {
            get
                { return Convert.RgbFactorToManaged (PrinterMaterialNetLib.GetDiffuseColor (m_native)); }
            }
				
		public unsafe void Clone (PrinterMaterial other)
			{
            if (null != other)
                {
			    PrinterMaterialNetLib.Clone (m_native, other.m_native);
				System.GC.KeepAlive (other);
                }
			}
			
		[return: MarshalAs (UnmanagedType.U1) ]
		public unsafe bool Equals (PrinterMaterial other)
            {
            if (null == other)
                return false;
                
            if ((object)other == (object)this)
                return true;
                            
            bool areEquivalent = PrinterMaterialNetLib.Equals (m_native, other.m_native);
			System.GC.KeepAlive (other);
            return areEquivalent;
			}        
         
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1) ] bool disposing)
            {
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
     
        
    public partial class Printer3DProfile : IDisposable
		{
		unsafe Bentley.DgnPlatform.Printer3DProfile*   m_native = null;
        unsafe ReleaseMarshaller*    m_marshaller = null;        
     
        internal unsafe Bentley.DgnPlatform.Printer3DProfile* GetNativeP () { return m_native; }
        

        /// <summary>
        /// Retrieve the name of the Printer3DProfile object
        /// </summary>
        public unsafe string Name
            {
            // Name, GetFile, GetIndex and IsInFile all cast the pointer to RenderStore* before the
            // native call.
            get { return Convert.WStringToManaged (Printer3DProfileNetLib.GetName ((Bentley.DgnPlatform.RenderStore*)m_native)); }
            }             
    
        /// <summary>
		/// Retrieve the PrinterSpecification associated with this Printer3DProfile object
		/// </summary>
        public unsafe PrinterSpecification Printer
            {
            // Each read builds a new PrinterSpecification around the native printer, so two reads
            // give different objects; compare them with Equals, not by reference.
            get { return new PrinterSpecification (Printer3DProfileNetLib.GetPrinter (m_native)); }                     
            }
						
		/// <summary>
		/// Retrieve the DgnFile associated with this Printer3DProfile object
		/// </summary>
		public unsafe DgnFile GetFile()
			{
			return DgnFile.GetManagedDgnFile (Printer3DProfileNetLib.GetFile ((Bentley.DgnPlatform.RenderStore*)m_native));
			}
			
		/// <summary>
		/// Get unique (within DgnFile) id of printer setup associated with this Printer3DProfile object
		/// </summary>
		public unsafe int GetIndex()
			{
			return Printer3DProfileNetLib.GetIndex ((Bentley.DgnPlatform.RenderStore*)m_native);
			}			
			
		/// <summary>
		/// Determine if this Printer3DProfile object is in the specified DgnFile (i.e. has the same unique ID)
		/// </summary>
		[return: MarshalAs (UnmanagedType.U1) ]
		public unsafe bool IsInFile (DgnFile dgnFile)
			{
            Bentley.DgnPlatform.DgnFile* pNative = DgnFile.GetNativeDgnFileP (dgnFile, false);
			System.GC.KeepAlive (dgnFile);
			return Bentley.DgnPlatform.LxoSetupNetLib.IsInFile ((Bentley.DgnPlatform.RenderStore*)m_native, pNative);
			}        
			
		/// <summary>
		/// Compare this to another Printer3DProfile object, to determine if they are effectively equal
		/// </summary>
		[return: MarshalAs (UnmanagedType.U1) ]
		public unsafe bool Equals (Printer3DProfile other, [MarshalAs (UnmanagedType.U1) ] bool testSettingsOnly)
            {
            if (null == other)
                return false;
                
            if ((object)other == (object)this)
                return true;
                            
            // testSettingsOnly is passed on to the native comparison, but the null and
            // same-reference shortcuts above apply whatever its value.
            bool areEquivalent = Printer3DProfileNetLib.Equals (m_native, (Bentley.DgnPlatform.RenderStore*)other.m_native, testSettingsOnly);
			System.GC.KeepAlive (other);
            return areEquivalent;
			}        
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1) ] bool disposing)
            {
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
        };
