namespace Bentley.ResourceManagement {
    using System;
    
    
    /// <summary>
    /// <para>
    /// Implement this interface to tie the lifetime of contained objects to this object.
    /// </para>
    /// </summary>
    public interface IMatchLifetime {
        
        /// <summary>
        /// <para>Returns a collection of disposables to tie the object's lifetime to.</para>
        ///</summary>
        /// <returns>
        /// <para>Collection of IDisposable objects</para>
        ///</returns>
        LifetimeCollection Disposables {
            // The contained disposables are tied to this object's lifetime. Implementers return a
            // LifetimeCollection, not an arbitrary IDisposable list.
            get;
        }
    }
}
