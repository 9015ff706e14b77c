/*
 * Detects use of objects from threads other than the one that owns them. Each checkee records its
 * creating thread as its owner, and the ThreadClaim variants reassign ownership to the current
 * thread, recursing through ThreadClaimDeep hooks and collections. Wrap replaces a
 * MarshalByRefObject checkee with a RealProxy whose Invoke runs the IsThreadSafe check before
 * forwarding each method call; ThreadCheck runs the same check directly. The public ThreadChecker
 * methods are Conditional on THREAD_CHECKS, so calls to them are compiled only where that symbol
 * is defined, and the #define here covers only this file.
 */
#define THREAD_CHECKS

namespace Bentley.Structural.Ism.ApiImp
{
	using System;
	using System.Diagnostics;
	using System.Collections;

	using System.Runtime.Remoting.Proxies;
	using System.Runtime.Remoting.Messaging;
	using System.Runtime.Remoting;

	public abstract class ThreadCheckee : IThreadCheckee
	{
		/// <summary>
		/// Starts as the constructing thread; ThreadClaim overwrites it when another thread takes
		/// the object over.
		/// </summary>
		private System.Threading.Thread m_owningThread;

		protected ThreadCheckee()
		{
			m_owningThread = System.Threading.Thread.CurrentThread;
		}

		public System.Threading.Thread OwningThread
		{
			get
			{
				return m_owningThread;
			}

			set
			{
				m_owningThread = value;
			}
		}

		/// <summary>
		/// The base answer is false. The check helpers discard the return value, so any enforcement
		/// has to happen inside an override.
		/// </summary>
		public virtual bool IsThreadSafe()
		{
			return false;
		}

		/// <summary>
		/// Hook for ThreadChecker.ThreadClaimDeep, where an override claims the objects this one
		/// holds; the base claims nothing.
		/// </summary>
		public virtual void ThreadClaimDeep() {}
	}

	/// <summary>
	/// Same contract as ThreadCheckee, but derived from MarshalByRefObject, which Wrap requires
	/// before it can build a transparent proxy.
	/// </summary>
	public abstract class ThreadCheckeeMarshalByRef : MarshalByRefObject, IThreadCheckee
	{
		private System.Threading.Thread m_owningThread;

		protected ThreadCheckeeMarshalByRef()
		{
			m_owningThread = System.Threading.Thread.CurrentThread;
		}

		public System.Threading.Thread OwningThread
		{
			get
			{
				return m_owningThread;
			}

			set
			{
				m_owningThread = value;
			}
		}

		public virtual bool IsThreadSafe()
		{
			return false;
		}

		public virtual void ThreadClaimDeep() {}
	}

	public static class ThreadChecker
	{
		#region private ThreadCheckProxy
		private class ThreadCheckProxy : RealProxy
		{
			private MarshalByRefObject m_wrappedObject;

			public ThreadCheckProxy(IThreadCheckee objectToWrap)
				: base(objectToWrap.GetType())
			{
				m_wrappedObject = (MarshalByRefObject)objectToWrap;
			}

			/// <summary>
			/// Each method call is checked first and then executed on the wrapped object by
			/// remoting; any other message kind raises an internal error.
			/// </summary>
			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = msg as IMethodCallMessage;

				if (call != null)
				{
					this.RawCheck();

					// Let .NET Remoting infrastructure execute the method  
					return RemotingServices.ExecuteMessage(m_wrappedObject, call);
				}
				else
				{
					IsmExceptionHelper.ThrowInternalError("Unexpected message type: " + msg.ToString());
				}

				return null;
			}

			[Conditional("THREAD_CHECKS")]
			private void RawCheck()
			{
				IThreadCheckee checkee = (IThreadCheckee)m_wrappedObject;
				checkee.IsThreadSafe();
			}
		}
		#endregion

		private static bool s_wrapObjects;

		static ThreadChecker()
		{
			s_wrapObjects = true;
		}

		[Conditional("THREAD_CHECKS")]
		public static void SetWrapping(bool on)
		{
			s_wrapObjects = on;
		}

		[Conditional("THREAD_CHECKS")]
		public static void Wrap<T>(ref T item)
			where T : MarshalByRefObject, IThreadCheckee
		{
			// SetWrapping can turn wrapping off for later calls; objects already wrapped keep
			// their proxies.
			if (!s_wrapObjects) return;
			if (item == null) return;

			ThreadCheckProxy proxy = new ThreadCheckProxy((IThreadCheckee)(item));
			T realItem = proxy.GetTransparentProxy() as T;
			item = realItem;
		}

		[Conditional("THREAD_CHECKS")]
		public static void ThreadClaim(IThreadCheckee item)
		{
			if (item == null) return;

			item.OwningThread = System.Threading.Thread.CurrentThread;
		}

		[Conditional("THREAD_CHECKS")]
		public static void ThreadClaimDeep(IThreadCheckee item)
		{
			if (item == null) return;

			ThreadClaim(item);
			item.ThreadClaimDeep();
		}

		[Conditional("THREAD_CHECKS")]
		public static void ThreadClaimRange(System.Collections.IEnumerable enumerable)
		{
			if (enumerable == null) return;

			foreach (Object o in enumerable)
			{
				// Elements that are not IThreadCheckee become null through the as cast, and
				// ThreadClaim skips them.
				ThreadClaim(o as IThreadCheckee);
			}
		}

		[Conditional("THREAD_CHECKS")]
		public static void ThreadClaimDeepRange(System.Collections.IEnumerable enumerable)
		{
			if (enumerable == null) return;

			foreach (Object o in enumerable)
			{
				ThreadClaimDeep(o as IThreadCheckee);
			}
		}

		[Conditional("THREAD_CHECKS")]
		public static void ThreadCheck(IThreadCheckee item)
		{
			if (item == null) return;

			item.IsThreadSafe();
		}

		[Conditional("THREAD_CHECKS")]
		public static void ThreadCheckRange(System.Collections.IEnumerable enumerable)
		{
			if (enumerable == null) return;

			foreach (Object o in enumerable)
			{
				ThreadCheck(o as IThreadCheckee);
			}
		}
	}
}
