using System;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
	/// <summary>
	/// Managed Object interface for a Named Boundary Group
	/// </summary>
	public partial class NamedBoundaryGroup : IDisposable
		{
		/// <summary>
		/// Every member dereferences this native pointer without a null check, so a disposed or
		/// null group fails on access.
		/// </summary>
		private unsafe Bentley.DgnPlatform.NamedBoundaryGroup* m_native;
		private unsafe ReleaseMarshaller* m_marshaller;

		internal unsafe Bentley.DgnPlatform.NamedBoundaryGroup* GetNativeP () { return m_native; }

		/// <summary>
		/// A null group gives a null pointer only when allowNull is true; otherwise it throws a
		/// NullReferenceException.
		/// </summary>
		static internal unsafe Bentley.DgnPlatform.NamedBoundaryGroup* GetNativeNamedBoundaryGroupP (NamedBoundaryGroup managed, bool allowNull) { if (null == managed && allowNull) return null; return managed.m_native; }

		/// <summary>
		/// Get the v8 element corresponding to this NamedBoundaryGroup.
		/// </summary>
		public unsafe Bentley.DgnPlatformNET.Elements.Element Element { get { return Convert.ElementToManaged (Module1.kst (m_native)); } }

		/// <summary>
		/// Gets the modelref for this NamedBoundaryGroup.
		/// </summary>
		public unsafe DgnModelRef ModelRef { get { return Convert.DgnModelRefToManaged (Module1.kss (m_native)); } }

		/// <summary>
		/// Remove all the NamedBoundaries from this NamedBoundaryGroup
		/// </summary>
		/// <param name="retainBoundariesAsOrphans">true to leave the boundaries as unattached NamedBoundaries with the same name as the NamedBoundaryGroup, false to delete the boundary data from the file.</param>
		/// <returns>SUCCESS if all boundaries are successfully removed from the NamedBoundaryGroup.</returns>
		public unsafe StatusInt RemoveAllBoundaries (bool retainBoundariesAsOrphans) { StatusInt ret; ret.m_status = Module1.ksp (m_native, retainBoundariesAsOrphans); return ret; }

		/// <summary>
		/// Number of NamedBoundaries in this NamedBoundaryGroup.
		/// </summary>
		public unsafe uint GetCount () { return (uint) Module1.ksn (m_native); }

		/// <summary>
		/// Delete this NamedBoundaryGroup from the file
		/// </summary>
		/// <param name="retainBoundariesAsOrphans">true to leave the boundaries as unattached NamedBoundaries with the same name as the NamedBoundaryGroup, false to delete the boundary data from the file.</param>
		/// <returns>SUCCESS if NamedBoundaryGroup is successfully deleted.</returns>
		public unsafe StatusInt Delete (bool retainBoundariesAsOrphans) { StatusInt ret; ret.m_status = Module1.ksm (m_native, retainBoundariesAsOrphans); return ret; }

		/// <summary>
		/// Write the changes to this NamedBoundaryGroup back out to the DgnModelRef.
		/// </summary>
		/// <returns>SUCCESS if NamedBoundaryGroup changes are successfully written to the file.</returns>
		public unsafe StatusInt WriteToFile () { StatusInt ret; ret.m_status = Module1.ksl (m_native); return ret; }

		/// <summary>
		/// Disposing with true frees managed state; the finalizer path releases only the native
		/// side.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose (bool disposing) { if (disposing) DisposeManaged (); else ReleaseNative (); }
		/// <summary>
		/// Suppressing finalization prevents a second native release after an explicit dispose.
		/// </summary>
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		} // class NamedBoundaryGroup

	} // namespace Bentley.DgnPlatformNET
