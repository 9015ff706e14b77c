/*
 * Declares a callback type that builds a string label from a connection module, session,
 * repository identifier, connection info and extended parameters.
 */
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.Modules
{
    /// <summary>
    /// The sender argument lets a single resolver tell apart the module instances that call it.
    /// </summary>
    public delegate string UserLabelResolver(BaseConnectionModule sender, ECSession session, RepositoryIdentifier identifier, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters);
}
