/*
 * Exposes a native collection of named boundary groups to managed code as a disposable
 * IEnumerable. GetEnumerator gives each new NamedBoundaryGroupEnumerator the collection's native
 * pointer. MoveNext advances through MoveNextInternal and caches the wrapped group for Current.
 * Dispose(true) takes the DisposeManaged path. Dispose(false) goes to ReleaseNative, which frees
 * the iteration state before passing the marshaller and collection on.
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
	/// Managed enumerator of NamedBoundaryGroup objects
	/// </summary>
	public partial class NamedBoundaryGroupEnumerator : IEnumerator<NamedBoundaryGroup>
		{
		/// <summary>
		/// The collection pointer received from NamedBoundaryGroupCollection.GetEnumerator.
		/// </summary>
		private unsafe Bentley.DgnPlatform.NamedBoundaryGroupCollection* m_native;
		private unsafe ReleaseMarshaller* m_marshaller;
		private unsafe NamedBoundaryGroupEnumeratorImpl* m_impl;
		/// <summary>
		/// Null before the first MoveNext and after Reset.
		/// </summary>
		private NamedBoundaryGroup m_currentMember;

		private void SetCurrentMember () { m_currentMember = GetMember (); }
		/// <summary>
		/// Current is reassigned even when MoveNextInternal returns false.
		/// </summary>
		public virtual bool MoveNext () { bool retval = MoveNextInternal (); SetCurrentMember (); return retval; }
		/// <summary>
		/// Current reads null from here until the next MoveNext.
		/// </summary>
		public virtual void Reset () { m_currentMember = null; FreeImpl (); }
		object IEnumerator.Current { get { return m_currentMember; } }
		public virtual NamedBoundaryGroup Current { get { return m_currentMember; } }

		/// <summary>
		/// FreeImpl runs first, so the iteration state goes before m_marshaller and m_native,
		/// viewed as IRefCounted, are handed to Module1.dju.
		/// </summary>
		private unsafe void ReleaseNative () { FreeImpl (); Module1.dju (m_marshaller, (IRefCounted*) m_native); }

		/// <summary>
		/// Allows catching process-corrupted-state exceptions raised by native code during cleanup.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose (bool disposing) { if (disposing) DisposeManaged (); else ReleaseNative (); }
		/// <summary>
		/// Finalization is suppressed once the managed path has run.
		/// </summary>
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		} // NamedBoundaryGroupEnumerator

	/// <summary>
	/// Managed collection of NamedBoundaryGroup objects
	/// </summary>
	public partial class NamedBoundaryGroupCollection : IEnumerable<NamedBoundaryGroup>, IDisposable
		{
		private unsafe Bentley.DgnPlatform.NamedBoundaryGroupCollection* m_native;
		private unsafe ReleaseMarshaller* m_marshaller;

		/// <summary>
		/// Virtual, so overriding GetEnumerator also changes what non-generic callers get.
		/// </summary>
		public virtual System.Collections.IEnumerator RawGetEnumerator () { return GetEnumerator (); }
		System.Collections.IEnumerator IEnumerable.GetEnumerator () { return this.RawGetEnumerator (); }
		/// <summary>
		/// Each call yields a separate enumerator over the same m_native.
		/// </summary>
		public virtual unsafe IEnumerator<NamedBoundaryGroup> GetEnumerator () { return new NamedBoundaryGroupEnumerator (m_native); }

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose (bool disposing) { if (disposing) DisposeManaged (); else ReleaseNative (); }
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		} // class NamedBoundaryGroupCollection

	} // namespace Bentley.DgnPlatformNET
