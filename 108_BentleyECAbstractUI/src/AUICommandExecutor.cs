using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.ECObjects;
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.AbstractUI
{

    /// <summary>
    /// Executes commands in AbstractUI
    /// </summary>
    public class AUICommandExecutor
    {
        private static AUICommandExecutor m_instance = null;
        List<IAUICommandExecutorExtension> m_extensions;	

        private AUICommandExecutor ()
        {
            m_extensions = new List<IAUICommandExecutorExtension> ();						
        }

        /// <summary>
        /// Returns the singleton instance of AUICommandExecutor
        /// </summary>
        /// <returns>AUICommandExecutor</returns>
        public static AUICommandExecutor GetInstance () 
        {   
            if (null == m_instance) 
            {   
                m_instance = new AUICommandExecutor ();
            }
            return m_instance;	
        }

        /// <summary>
        /// Registers the extension.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>true when the extension is registered to the command executor; otherwise false</returns>
        public bool RegisterExtension (IAUICommandExecutorExtension extension) 
        {   
            if (!m_extensions.Contains (extension)) 
            {   
                m_extensions.Add (extension);
                return true;
            } 
            return false;
        }

        /// <summary>
        /// Unregister the extension.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <returns>true when the extension is unregistered; otherwise false</returns>
        public bool UnregisterExtension (IAUICommandExecutorExtension extension) 
        {   
            if (m_extensions.Contains (extension)) 
            {   
                m_extensions.Remove (extension);
                return true;
            } 
            return false;
        }

        /// <summary>
        /// Executes a command
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="commandID">The unique identifier of the command</param>
        /// <param name="parameters">A dictionary containing a mapping of string parameter names to objects for the command.  Optionally pass null to specify no parameters</param>
        /// <returns>true when the command is executed; false when the command currently cannot be executed</returns>
        /// <exception cref="System.ArgumentNullException">when connection or commandID is null</exception>
        /// <exception cref="AUICommandExecutorException">when the command could not be executed</exception>
        public bool ExecuteCommand (RepositoryConnection connection, string commandID, IExtendedParameters parameters)
        {
            if (null == connection) 
            {   
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("connection"));
            }            
            
            if (null == commandID) 
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("commandID"));
            }

            // A fresh list per call, so extensions may register or unregister while a command runs
            // without breaking this enumeration.
            ArrayList exts = new ArrayList ();
            
            exts.AddRange (m_extensions);
            // let extensions contribute command handlers
            IAUICommandExecutorExtension[] extensions = (IAUICommandExecutorExtension[]) 
                ExtensionDirectory.GetSharedImplementationsOf (typeof (IAUICommandExecutorExtension));

            if (null != extensions && 0 < extensions.Length) 
            {
                foreach (IAUICommandExecutorExtension ext in extensions) 
                {
                    // Duplicates are compared by reference equality or Equals, so an instance both
                    // registered and shared is asked only once.
                    if (!exts.Contains (ext))
                    {
                        exts.Add(ext);
                    }
                }
            }

            foreach (IAUICommandExecutorExtension ext in exts) 
            {   
                if (ext.ExecuteCommand (connection, commandID, parameters)) 
                {   
                    return true;
                } 
            }   
            return false;
        }

        /// <summary>
        /// Executes a command without a RepositoryConnection
        /// </summary>
        /// <param name="commandId">The unique identifier of the command</param>
        /// <param name="parameters">A dictionary containing a mapping of string parameter names to objects for the command.  Optionally pass null to specify no parameters</param>
        /// <returns>true when the command is executed; false when the command currently cannot be executed</returns>
        /// <exception cref="System.ArgumentNullException">when commandId is null</exception>
        /// <exception cref="AUICommandExecutorException">when the command could not be executed</exception>
        public bool ExecuteCommand(string commandId, IExtendedParameters parameters) 
        {
            if (null == commandId) 
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("commandId"));                
            }

            ArrayList connectionlessExts = new ArrayList ();

            foreach (IAUICommandExecutorExtension ext in m_extensions) 
            {
                if (ext is IAUICommandConnectionlessExecutorExtension)
                {
                    connectionlessExts.Add(ext);
                }
            }

           // let extensions contribute command handlers
           IAUICommandExecutorExtension[] extensions = (IAUICommandExecutorExtension[]) 
                ExtensionDirectory.GetSharedImplementationsOf (typeof (IAUICommandExecutorExtension));

            if (null != extensions && 0 < extensions.Length) 
            {
                foreach (IAUICommandExecutorExtension ext in extensions) 
                {
                    if (ext is IAUICommandConnectionlessExecutorExtension && !connectionlessExts.Contains(ext))
                    {
                        connectionlessExts.Add(ext);
                    }
                }
            }

                    
            foreach (IAUICommandConnectionlessExecutorExtension connectionlessExtension in connectionlessExts) 
            {
                if (connectionlessExtension.ExecuteCommand(commandId, parameters )) 
                {
                    return true;
                }
            } 
           
            return false;
        }
    }
}
