using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary> A collection of IDisposable items </summary>
    [System.Reflection.DefaultMemberAttribute("Item")]
    internal class DisposableList<T> : List<T>, IDisposableEnumerable<T> where T: IDisposable
        {
        /// <summary> Release the memory associated with the unmanaged objects in the collection </summary>
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // Only an explicit dispose walks the items, since in the finalizer path they may
            // already have been finalized.
            if (disposing)
                {
                foreach(T item in this)
                    {
                    // Always succeeds, because T is constrained to IDisposable; the check only
                    // skips null entries.
                    var disposable = item as IDisposable;
                    if (disposable != null)
                        {
                        disposable.Dispose ();
                        }
                    }
                // Emptying the list keeps a second Dispose from disposing the same items again.
                Clear();
                }
            else
                {
                ((IDisposable)this).Dispose ();
                }
            }
        /// <summary>
        /// Disposes of this object's unmanaged resources
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }
    }
