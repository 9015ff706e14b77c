namespace Bentley.Remoting {
    /// <summary>
    /// <para>Implement this interface to return the concrete object underlying any IRemoteable object.</para>
    ///</summary>
    public interface IInterposed {
        
        /// <summary>
        /// <para>Gets the concrete object beneath the IRemoteable that was queried.</para></summary>
        object Target {
            // This returns the concrete object, not the interface or proxy that was queried.
            get;
        }
    }
}
