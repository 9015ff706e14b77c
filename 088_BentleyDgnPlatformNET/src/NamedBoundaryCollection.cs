/*
 * Exposes a native collection of named boundaries to managed code as a disposable IEnumerable.
 * GetEnumerator wraps the collection's native pointer in a new NamedBoundaryEnumerator. The
 * enumerator advances through MoveNextInternal and caches each wrapped member for Current. Both
 * classes route Dispose(true) to DisposeManaged and Dispose(false) to ReleaseNative.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
{
	/// <summary>
	/// Managed enumerator of NamedBoundary objects
	/// </summary>
	public partial class NamedBoundaryEnumerator : IEnumerator<NamedBoundary>
		{
		/// <summary>
		/// The same native collection pointer the owning NamedBoundaryCollection holds, passed in
		/// by GetEnumerator.
		/// </summary>
		private unsafe Bentley.DgnPlatform.NamedBoundaryCollection* m_native;
		private unsafe ReleaseMarshaller* m_marshaller;
		private unsafe NamedBoundaryEnumeratorImpl* m_impl;
		/// <summary>
		/// Cached wrapper returned by Current; null before the first MoveNext and after Reset.
		/// </summary>
		private NamedBoundary m_currentMember;

		private void SetCurrentMember () { m_currentMember = GetMember (); }
		/// <summary>
		/// Current is refreshed from GetMember after every advance, including the final one that
		/// returns false.
		/// </summary>
		public virtual bool MoveNext () { bool retval = MoveNextInternal (); SetCurrentMember (); return retval; }
		/// <summary>
		/// The cached member is cleared before FreeImpl runs, so Current reads null until MoveNext
		/// is called again.
		/// </summary>
		public virtual void Reset () { m_currentMember = null; FreeImpl (); }
		object IEnumerator.Current { get { return m_currentMember; } }
		/// <summary>
		/// Returns the cached wrapper without calling into native code.
		/// </summary>
		public virtual NamedBoundary Current { get { return m_currentMember; } }

		/// <summary>
		/// The attribute lets this method catch process-corrupted-state exceptions such as access
		/// violations from native code.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose (bool disposing) { if (disposing) DisposeManaged (); else ReleaseNative (); }
		/// <summary>
		/// Finalization is suppressed only after the managed cleanup path has run.
		/// </summary>
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		} // NamedBoundaryEnumerator

	/// <summary>
	/// Managed collection of NamedBoundary objects
	/// </summary>
	public partial class NamedBoundaryCollection : IEnumerable<NamedBoundary>, IDisposable
		{
		private unsafe Bentley.DgnPlatform.NamedBoundaryCollection* m_native;
		private unsafe ReleaseMarshaller* m_marshaller;

		/// <summary>
		/// The non-generic enumerator goes through this virtual method, so an override of
		/// GetEnumerator also covers the non-generic path.
		/// </summary>
		public virtual System.Collections.IEnumerator RawGetEnumerator () { return GetEnumerator (); }
		System.Collections.IEnumerator IEnumerable.GetEnumerator () { return this.RawGetEnumerator (); }
		/// <summary>
		/// Each call builds a separate enumerator over m_native.
		/// </summary>
		public virtual unsafe IEnumerator<NamedBoundary> GetEnumerator () { return new NamedBoundaryEnumerator (m_native); }

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose (bool disposing) { if (disposing) DisposeManaged (); else ReleaseNative (); }
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		} // class NamedBoundaryCollection

	} // namespace Bentley.DgnPlatformNET
