using Bentley.ECSystem.Repository;
using Bentley.Collections;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// An extension to execute a command without a connection context such as in a multi-attach scenario.
    /// </summary>
    public interface IAUICommandConnectionlessExecutorExtension : IAUICommandExecutorExtension
        {
        /// <summary>
        /// Executes a command without regard to the connection. Note that for multi-attach, IECDisplayItems
        /// returns a null connection.
        /// </summary>
        bool ExecuteCommand (string commandId, IExtendedParameters parameters);
        }
    }
