using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Schema;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.ECSystem.Session;

namespace Bentley.EC.AbstractUI
	{
	/// <summary>
	/// Central command processor.  This class is a singleton.
	/// </summary>
	/// <remarks>Extension code installs command action handlers by registering an <see cref="IAUICommandExecutorExtension"/>.<see cref="IAUICommandConnectionlessExecutorExtension"/> instance.</remarks>
	public class AUICommandExecutor
		{
		/// <summary>
		/// Lazily created in GetInstance without locking, so the first calls from two threads could
		/// each build an instance.
		/// </summary>
		static AUICommandExecutor	m_instance;
		List<IAUICommandConnectionlessExecutorExtension> m_connectionlessExtensions;
		/// <summary>
		/// Holds every registered handler, connectionless ones included; connection-based execution
		/// walks this list in registration order.
		/// </summary>
		ArrayList m_extensions;

		/// <summary>
		/// Constructor
		/// </summary>
		private AUICommandExecutor ()
			{
			// If new extensions are dynamically deployed, then this would need to move into ExecuteCommand so we can discover new extensions for each execute of a command
			m_extensions = new ArrayList ();
			m_connectionlessExtensions = new List<IAUICommandConnectionlessExecutorExtension> ();
			// Extensions are discovered once, when the singleton is built; extensions deployed
			// later are found only through explicit registration.
			IAUICommandExecutorExtension[] exts = ( IAUICommandExecutorExtension[] ) ExtensionDirectory.GetSharedImplementationsOf ( typeof ( IAUICommandExecutorExtension ) );
			if( exts != null && exts.Length > 0 )
				{
				foreach ( IAUICommandExecutorExtension ext in exts )
					{
					// Connectionless extensions go into both lists so they can serve both
					// execution paths.
					IAUICommandConnectionlessExecutorExtension connectionlessExt = ext as IAUICommandConnectionlessExecutorExtension;
					
					bool success;
					if( connectionlessExt != null )
						{
						success = RegisterExtension ( connectionlessExt );
						}
					else
						{
						success = RegisterExtension ( ext );
						}
					}
				}
			}

		/// <summary>
		/// Returns singleton instance of <see cref="AUICommandExecutor"/>.
		/// </summary>
		/// <returns>Instance of class.</returns>
		public static AUICommandExecutor GetInstance ()
			{
			if ( m_instance == null )
				m_instance = new AUICommandExecutor ();

			return m_instance;
			}

		/// <summary>
		/// This method should NOT be used by command extensions as it's designed to be used for connectionless command execution only.
		/// </summary>
		/// <param name="extension">The extension</param>
		/// <returns>True if the extension was registered. False if the extension had already been registered.</returns>
		public bool RegisterExtension ( IAUICommandConnectionlessExecutorExtension extension )
			{
			// Registration in the connectionless list is skipped when already present, but the
			// general list is still checked, so the return value reflects only that list.
			if ( false == m_connectionlessExtensions.Contains ( extension ) )
				{
				m_connectionlessExtensions.Add ( extension );
				return RegisterExtension ( (IAUICommandExecutorExtension) extension );
				}

			return RegisterExtension ( (IAUICommandExecutorExtension) extension );
			}

		/// <summary>
		/// Command extension registration method.  This method should be used by command extensions when registering themselves with the command executor.
		/// </summary>
		/// <param name="extension">The extension</param>
		/// <returns>True if the extension was registered. False if the extension had already been registered.</returns>
		public bool RegisterExtension ( IAUICommandExecutorExtension extension )
			{
			// Only register an extension once
			if ( false == m_extensions.Contains ( extension ) )
				{
				m_extensions.Add ( extension );
				return true;
				}

			// This extension was already registered
			return false;
			}

		/// <summary>
		/// This method should NOT be used by command extensions as it's designed to be used for connectionless command execution only.
		/// </summary>
		/// <param name="extension">The extension</param>
		/// <returns>True if the extension was unregistered. False if the extension hadn't been registered.</returns>
		public bool UnregisterExtension ( IAUICommandConnectionlessExecutorExtension extension )
			{
			// Remove on a List is a no-op for an absent item, so this succeeds even when the
			// extension was never registered as connectionless.
			m_connectionlessExtensions.Remove ( extension );
			return UnregisterExtension ( (IAUICommandExecutorExtension) extension );
			}

		/// <summary>
		/// Command extension unregistration method.  This method should be used by command extensions when unregistering themselves with the command executor.
		/// </summary>
		/// <param name="extension">The extension</param>
		/// <returns>True if the extension was unregistered. False if the extension hadn't been registered.</returns>
		public bool UnregisterExtension ( IAUICommandExecutorExtension extension )
			{
			// Only unregister extension that are registered
			if ( m_extensions.Contains ( extension ) )
				{
				m_extensions.Remove ( extension );
				return true;
				}

			// This extension wasn't registered
			return false;
			}
			
		/// <summary>
		/// Connection-based command execution method.  This method should be used by UI components to execute a command.  
		/// This passes the command execution request to the correct command extension, via the <see cref="IAUICommandExecutorExtension"/> interface,
		/// in order that it can act on the command request.
		/// </summary>
		/// <param name="connection">Repository connection the command is executed for.</param>
		/// <param name="commandID">Command's unique ID.</param>
		/// <param name="parameters">Optional extra parameters that are to be passed to the command extension.</param>
		/// <returns>False indicates that the command wasn't handled.</returns>
		public bool ExecuteCommand ( RepositoryConnection connection, string commandID, IExtendedParameters parameters )
			{
			if( connection == null ) 
				{
				throw ThrowingPolicy.Apply ( new ArgumentNullException ( "connection" ) );
				}
            if( commandID == null ) 
				{
				throw ThrowingPolicy.Apply ( new ArgumentNullException ( "commandID" ) );
				}

			// Loop through all the registered command extenstions and execute the command item
			// using the first extension that returns true

			foreach ( IAUICommandExecutorExtension extension in m_extensions )
				{
				// The first extension returning true stops the loop, so registration order decides
				// which handler wins for a shared command id.
				if ( true == extension.ExecuteCommand ( connection, commandID, parameters ) )
					{
					return true;
					}
				}
				
			// False means no registered extension accepted the command, including the case of no
			// extensions at all.
			return false;
			}

		/// <summary>
		/// Connectionless command execution method.  This method should NOT be used by UI components as it's designed to be used with connectionless command execution only.
		/// This passes the command execution request to the correct command extension, via the <see cref="IAUICommandConnectionlessExecutorExtension"/> interface,
		/// in order that it can act on the command request.
		/// </summary>
		/// <param name="commandId">Command's unique ID.</param>
		/// <param name="parameters">Optional extra parameters that are to be passed to the command extension.</param>
		/// <returns>False indicates that the command wasn't handled.</returns>
		public bool ExecuteCommand ( string commandId, IExtendedParameters parameters )
			{
			// Parameters may be null and are passed through unchanged to each extension.
			if ( commandId == null ) 
				{
				throw ThrowingPolicy.Apply ( new ArgumentNullException ( "commandId" ) );
				}

			// Loop through all the registered command extenstions and execute the command item
			// using the first extension that returns true
			foreach ( IAUICommandConnectionlessExecutorExtension extension in m_connectionlessExtensions)
				{
				if ( true == extension.ExecuteCommand ( commandId, parameters ) )
					{
					return true;
					}
				}

			return false;
			}
		}
	}
