namespace Bentley.EC.Plugin
    {
    /******************************************************************
     * Note that if you change this, you may also need to change EcProvider.idl.  Right now, Bentley.EC.Plugin.IECPlugin does not have
     * a COM equivalent (see EcPlugin.idl), so if you change this interface, making them different, that would be bad!
     ******************************************************************/
    
    /// <summary>
    /// Interface for the plugins of ECSession
    /// </summary>
    public interface IECProvider
        {
        /// <summary>
        /// Gets the type of the provider.
        /// </summary>
        /// <returns></returns>
        Bentley.ECSystem.ECPluginIdentifier GetECPluginIdentifier (Bentley.ECSystem.Session.ECSession session);

        /// <summary>
        /// Gets the plugin priority.
        /// </summary>
        /// <returns></returns>
        int Priority { get; }

        /// <summary>
        /// Accepts the Visitor class.
        /// </summary>
        /// <param name="visitor"></param>
        void AcceptVisitor (IECProviderVisitor visitor);

        }

    #region IECPluginVisitor Class for Visitor Pattern
    /// <summary>
    /// Contains the specialized type definitions via each specialized plugin type
    /// </summary>
    public interface IECProviderVisitor
        {
        /// <summary>
        /// Visitor of the RepositoryConnectionProvider
        /// </summary>
        /// <param name="provider">RepositoryConnectionProvider plugin class</param>
        void VisitRepositoryConnectionProvider (RepositoryConnectionProvider provider);

        /// <summary>
        /// Fallback visit for any ECProvider&lt;TServicePolicy&gt; that has no dedicated Visit
        /// method, which lets new provider kinds be visited without changing this interface.
        /// </summary>
        void CatchUnknown<TServicePolicy> (ECProvider<TServicePolicy> provider) where TServicePolicy : Bentley.ECSystem.ECPolicy, new ();
        }
    #endregion IECPluginVisitor Class for Visitor Pattern
    }
