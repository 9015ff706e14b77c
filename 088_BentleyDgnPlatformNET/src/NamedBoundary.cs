using System;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
	/// <summary>
	/// Managed Object interface for a Named Boundary
	/// </summary>
	public partial class NamedBoundary : IDisposable
		{
		/// <summary>
		/// Every member dereferences this native pointer without a null check, so it must stay
		/// valid until this object is disposed.
		/// </summary>
		private unsafe Bentley.DgnPlatform.NamedBoundary* m_native;
		private unsafe ReleaseMarshaller* m_marshaller;

		internal unsafe Bentley.DgnPlatform.NamedBoundary* GetNativeP () { return m_native; }

		/// <summary>
		/// A null managed object gives a null pointer only when allowNull is true; otherwise it
		/// throws a NullReferenceException.
		/// </summary>
		static internal unsafe Bentley.DgnPlatform.NamedBoundary* GetNativeNamedBoundaryP (NamedBoundary managed, bool allowNull) { if (null == managed && allowNull) return null; return managed.m_native; }

		/// <summary>
		/// Set the scale factor to apply to the boundary. Sizes and offsets are stored in master units and have to be multiplied by this drawing scale factor to get actual size. 
		/// </summary>
		public unsafe double DrawingScale { set { Module1.ktp (m_native, value); } }

		/// <summary>
		/// Get the v8 element corresponding to this named boundary.
		/// </summary>
		public unsafe Bentley.DgnPlatformNET.Elements.Element Element { get { return Convert.ElementToManaged (Module1.kto (m_native)); } }

		/// <summary>
		/// Gets or sets the modelref for the named boundary.
		/// </summary>
		public unsafe DgnModelRef ModelRef
		    {
			get { return Convert.DgnModelRefToManaged (Module1.ktn (m_native)); }
			// Null is allowed here, so assigning null passes a null native model reference
			// through.
			set { Bentley.DgnPlatform.DgnModelRef* _value0 = Bentley.DgnPlatformNET.DgnModelRef.GetNativeDgnModelRefP (value, true); Module1.ktm (m_native, _value0); }
		    }

		/// <summary>
		/// Delete the named boundary from the file
		/// </summary>
		/// <returns> SUCCESS if boundary is successfully deleted. </returns>
		public unsafe StatusInt Delete () { StatusInt ret; ret.m_status = Module1.kti (m_native); return ret; }
		/// <summary>
		/// Save writes the boundary through the native object and returns its status unchanged.
		/// </summary>
		public unsafe StatusInt Save () { StatusInt ret; ret.m_status = Module1.kth (m_native); return ret; }

		/// <summary>
		/// With this attribute, corrupted-state exceptions raised during native release can be
		/// caught rather than tearing down the process.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose (bool disposing) { if (disposing) DisposeManaged (); else ReleaseNative (); }
		/// <summary>
		/// Suppressing finalization stops the finalizer from releasing native memory a second time
		/// after an explicit dispose.
		/// </summary>
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		} // class NamedBoundary

	} // namespace Bentley.DgnPlatformNET
