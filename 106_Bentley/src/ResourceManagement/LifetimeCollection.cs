using System;
using System.Collections;

namespace Bentley.ResourceManagement
{
	/// <summary>
	/// Tracks disposables either weakly, so they can still be collected, or strongly. Dispose
	/// disposes the live ones newest first, weak before strong. Afterwards every member throws
	/// ObjectDisposedException, except that null arguments return before that check.
	/// </summary>
	public class LifetimeCollection:IDisposable
	{
		private ArrayList m_WeakStack;
		/// <summary>
		/// Created on first use, so a collection that is never filled allocates no list.
		/// </summary>
		private ArrayList WeakStack
		{
			get
			{
				if (m_WeakStack==null)
				{
					m_WeakStack = new ArrayList();
				}
				return m_WeakStack;
			}
		}


		private ArrayList m_StrongStack;
		private ArrayList StrongStack
		{
			get
			{
				if (m_StrongStack==null)
				{
					m_StrongStack = new ArrayList();
				}
				return m_StrongStack;
			}
		}

		private bool m_IsDisposed;

		/// <summary>
		/// The same object is added only once. Entries whose targets were collected are pruned
		/// during the scan.
		/// </summary>
		public void AddWeak(IDisposable disposableToAdd)
		{
			if (disposableToAdd==null)
			{
				return;
			}

			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Attempt to use a DisposableCollection that is itself already disposed.");
			}

			// check the existing WeakStack. By using bool found and the for loop
			// we are have a way to look for the Added disposable and garbage colect references in the WeakStack that are not valid

			bool found = false;
			for(int i=0;i<this.WeakStack.Count;i++)
			{
				WeakReference weakReference = (WeakReference)this.WeakStack[i];

				IDisposable someDisposable = (IDisposable) weakReference.Target;

				if (someDisposable==null)
				{
					// clean up garbage collected objects

					this.WeakStack.RemoveAt(i);
					// Stepping back keeps the index on the element that moved into the removed
					// slot.
					i--;
				}
				else if (disposableToAdd==someDisposable)
				{
					found = true;
				}

			}

			if (!found)
			{
				this.WeakStack.Add(new WeakReference(disposableToAdd));
			}

		}

		/// <summary>
		/// No duplicate check is made. An object added twice is held twice and disposed twice.
		/// </summary>
		public void AddStrong(IDisposable disposable)
		{
			if (disposable==null)
			{
			return ;
			}

			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Attempt to use a DisposableCollection that is itself already disposed.");
			}

			this.StrongStack.Add(disposable);
		}


		public void RemoveWeak(IDisposable disposableToRemove)
		{
			if (disposableToRemove==null)
			{
				return;
			}

			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Attempt to use a DisposableCollection that is itself already disposed.");
			}


			// check the existing WeakStack. By using the for loop
			// we are have a way to look for the Removed disposable and garbage colect references in the WeakStack that are not valid

			for(int i=0;i<this.WeakStack.Count;i++)
			{
				WeakReference weakReference = (WeakReference)this.WeakStack[i];

				IDisposable someDisposable = (IDisposable) weakReference.Target;

				// Removes every entry for this object, along with every dead entry.
				if ((someDisposable==null) || (disposableToRemove==someDisposable))
				{                
					this.WeakStack.RemoveAt(i);
					i--;
				}
			}

		}


		public void RemoveStrong(IDisposable disposableToRemove)
		{
			if (disposableToRemove==null)
			{
				return;
			}

			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Attempt to use a DisposableCollection that is itself already disposed.");
			}

			// ArrayList.Remove takes out only the first occurrence and uses Equals rather than
			// reference identity.
			this.StrongStack.Remove(disposableToRemove);
		}

		public bool ContainsWeak(IDisposable disposable2Find)
		{
			if (disposable2Find==null)
			{
				return false;
			}

			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Attempt to use a DisposableCollection that is itself already disposed.");
			}

			for(int i=0;i<this.WeakStack.Count;i++)
			{
				object someObject = this.WeakStack[i];

				WeakReference someWeakReference = (WeakReference)someObject;

				if (someWeakReference!=null)
				{
					IDisposable someDisposable = (IDisposable) someWeakReference.Target;

					if (someDisposable==null)
					{
						this.WeakStack.RemoveAt(i);
						i--;
					}
					else if (disposable2Find==someDisposable)
					{
						// Returning here stops the pruning part way through the list.
						return true;
					}
				}
			}
		
			return false;
		}


		public bool ContainsStrong(IDisposable disposable)
		{
			if (disposable==null)
			{
				return false;
			}

			if (m_IsDisposed)
			{
				throw new ObjectDisposedException("Attempt to use a DisposableCollection that is itself already disposed.");
			}

			// Matching here uses Equals, whereas the weak methods compare references with ==.
			return this.StrongStack.Contains(disposable);
		}



		#region IDisposable Members

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
                
		#endregion

		/// <summary>
		/// The held objects are disposed only when disposing is true; otherwise the lists are just
		/// dropped. A second call returns at once.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// ANY CODE ADDED TO THIS METHOD MUST BE CAREFULLY CHECKED FOR APPROPRIATENESS IN
			// FINALILZATION. ALWAYS USE disposing TO TEST WHICH PATH THIS METHOD HAS FOLLOWED.

			// happens every time this method is called
			if (m_IsDisposed)
			{
				return;
			}

			if (disposing)
			{
				if (this.m_WeakStack!=null && this.m_WeakStack.Count > 0)
				{
					// Dispose in reverse order
					for (int i = this.m_WeakStack.Count - 1; i >= 0; i--)
					{
						WeakReference wr = (WeakReference) this.m_WeakStack[i];

						// Holding the target in a local keeps it alive between the null test and
						// Dispose.
						IDisposable disposable = (IDisposable)wr.Target;

						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
                
				if (this.m_StrongStack!=null && this.m_StrongStack.Count > 0)
				{
					// If any Dispose throws, the remaining entries are not disposed and
					// m_IsDisposed stays false.
					for (int i = this.m_StrongStack.Count - 1; i >= 0; i--)
					{
						IDisposable disposable = (IDisposable) this.m_StrongStack[i];
						disposable.Dispose();
					}
				}
			}
			// The lazy getters would recreate the lists, but every public member checks
			// m_IsDisposed before touching them.
			m_IsDisposed=true;
			m_StrongStack = null;
			m_WeakStack = null;				

		}

	}
}
