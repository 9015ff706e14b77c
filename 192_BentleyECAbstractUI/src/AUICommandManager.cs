using System;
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
	/// Used to obtain commands to display in a UI, and to dispatch them for execution when an end-user chooses them.
	/// </summary>
	public class AUICommandManager
		{
		/// <summary>
		/// Created lazily without locking; concurrent first calls could build more than one
		/// manager.
		/// </summary>
		static AUICommandManager	m_instance;

		/// <summary>
		/// Constructs an <see cref="AUICommandManager"/> instance.
		/// </summary>
		AUICommandManager ()
			{
			// If new extensions are dynamically deployed, then this would need to move into GetCommandItems so we can discover new extensions for each get.
			m_extensions = new List<IAUICommandManagerExtension> ();
			m_extensionsMultiItems = new List<IAUIMultiItemCommandManagerExtension> ();
			m_extensionsColumns = new List<IAUIColumnCommandManagerExtension> ();
			// Each of the three extension kinds is discovered separately, so one class
			// implementing several interfaces is registered in each matching list.
			IAUICommandManagerExtension[] exts = ( IAUICommandManagerExtension[] ) ExtensionDirectory.GetSharedImplementationsOf ( typeof ( IAUICommandManagerExtension ) );
			if( exts != null && exts.Length > 0 )
				{
				foreach(IAUICommandManagerExtension ext in exts )
					{
					RegisterExtension ( ext );
					}
				}
				
			IAUIMultiItemCommandManagerExtension[] extsMI = ( IAUIMultiItemCommandManagerExtension[] ) ExtensionDirectory.GetSharedImplementationsOf ( typeof ( IAUIMultiItemCommandManagerExtension ) );
			if(extsMI != null && extsMI.Length > 0)
				{
				foreach(IAUIMultiItemCommandManagerExtension ext in extsMI)
					{
					RegisterExtension ( ext );
					}
				}
			
			IAUIColumnCommandManagerExtension[] extsC = ( IAUIColumnCommandManagerExtension[] ) ExtensionDirectory.GetSharedImplementationsOf ( typeof ( IAUIColumnCommandManagerExtension ) );
			if(extsC != null && extsC.Length > 0)
				{
				foreach(IAUIColumnCommandManagerExtension ext in extsC)
					{
					RegisterExtension ( ext );
					}
				}
			}

		/// <summary>
		/// Returns singleton instance of AUICommandManager.
		/// </summary>
		/// <returns>Instance of class.</returns>
		public static AUICommandManager GetInstance ()
			{
			if ( m_instance == null )
				m_instance = new AUICommandManager ();

			return m_instance;
			}

		// All the registered extensions
		List<IAUICommandManagerExtension> m_extensions = null;
		List<IAUIMultiItemCommandManagerExtension> m_extensionsMultiItems = null;
		List<IAUIColumnCommandManagerExtension> m_extensionsColumns = null;
		
		/// <summary>
		/// Registration method used by <see cref="Bentley.EC.AbstractUI.IAUICommandManagerExtension"/> to register extensions which will provide <see cref="AUICommandItemList"/> 
		/// for processing by classes that display commands.
		/// </summary>
		/// <param name="extension">Initialized extension</param>
		/// <returns>True if the extension was registered. False if the extension had already been registered.</returns>
		public bool RegisterExtension ( IAUICommandManagerExtension extension )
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
		/// Registers an extension supplying commands for a multi-item selection; duplicates are
		/// rejected and reported with false.
		/// </summary>
		public bool RegisterExtension ( IAUIMultiItemCommandManagerExtension extension )
			{
			// Only register an extension once
			if ( false == m_extensionsMultiItems.Contains ( extension ) )
				{
				m_extensionsMultiItems.Add ( extension );
				return true;
				}

			// This extension was already registered
			return false;
			}
		
		/// <summary>
		/// Registers an extension supplying commands for a grid column header; duplicates are
		/// rejected and reported with false.
		/// </summary>
		public bool RegisterExtension ( IAUIColumnCommandManagerExtension extension )
			{
			// Only register an extension once
			if ( false == m_extensionsColumns.Contains ( extension ) )
				{
				m_extensionsColumns.Add ( extension );
				return true;
				}

			// This extension was already registered
			return false;
			}

		/// <summary>
		/// De-registration method used by <see cref="Bentley.EC.AbstractUI.IAUICommandManagerExtension"/> to unregister extensions which will provide <see cref="AUICommandItemList"/> 
		/// for processing by classes that display commands.
		/// </summary>
		/// <param name="extension">Initialized extension</param>
		/// <returns>True if the extension was unregistered. False if the extension hadn't been registered.</returns>
		public bool UnregisterExtension ( IAUICommandManagerExtension extension )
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
		/// Returns false if the multi-item extension was not registered.
		/// </summary>
		public bool UnregisterExtension ( IAUIMultiItemCommandManagerExtension extension )
			{
			// Only unregister extension that are registered
			if ( m_extensionsMultiItems.Contains ( extension ) )
				{
				m_extensionsMultiItems.Remove ( extension );
				return true;
				}

			// This extension wasn't registered
			return false;
			}
		
		/// <summary>
		/// Returns false if the column extension was not registered.
		/// </summary>
		public bool UnregisterExtension ( IAUIColumnCommandManagerExtension extension )
			{
			// Only unregister extension that are registered
			if ( m_extensionsColumns.Contains ( extension ) )
				{
				m_extensionsColumns.Remove ( extension );
				return true;
				}

			// This extension wasn't registered
			return false;
			}
		
		/// <summary>
		/// Used to get an <see cref="AUICommandItemList"/> for the specified displayItem. 
		/// This method will call all registered instances of IAUICommandManagerExtension to get the provided <see cref="AUICommandItemList"/>.
		/// </summary>
		/// <param name="session">Currently active session.</param>
		/// <param name="displayItem">Tree node being displayed.</param>
		/// <param name="context">Additional command context information.</param>
		/// <returns>List of command items for the specified parent.</returns>
		public AUICommandItemList GetCommandItems ( ECSession session, AUIDisplayItem displayItem, IExtendedParameters context )
			{
			// Null is returned rather than an empty list when no extension is registered, matching
			// the empty result below.
			if ( null == m_extensions || 0 == m_extensions.Count )
				{
				return null;
				}

			// Built fresh on every call, so callers own the returned list and may change it
			// without affecting extensions.
			AUICommandItemList returnValue = new AUICommandItemList ( "ContextMenu", "" );
			
			// Get the available commands from all registered command managers, so that they can be combined together into a menu 
			foreach ( IAUICommandManagerExtension extension in m_extensions )
				{
				AUICommandItemList commandItems = extension.GetCommandItems ( session, displayItem, context );
				// A null or empty contribution adds nothing, not even a separator, so empty groups
				// never produce doubled separators.
				if ( null != commandItems && commandItems.Count > 0)
					{
					// We have some commands to combine together
					returnValue.AddRange ( commandItems );

					// Add a separator between the commands
					returnValue.Add ( new AUICommandItem ( "", "", "", "", true, true, true ) );
					}
				}
			
			// If there were no commands, then make sure to return null so that it's easier to check
			if ( returnValue.Count > 1 )
				{
				// We don't want the last separator we add in the loop above
				returnValue.RemoveAt ( returnValue.Count - 1 );
				// Example: groups of 2 and 3 items give 2+1+3+1 = 7 entries; dropping the trailing
				// separator leaves 6.
				return returnValue;
				}
			else
				{
				// Any non-empty contribution yields at least two entries, so a count of one or
				// less means nothing was contributed.
				return null;
				}
			}
		
		/// <summary>
		/// Same merging rules as the display-item overload, applied to the multi-item extensions
		/// with the selection control as context.
		/// </summary>
		public AUICommandItemList GetCommandItems ( ECSession session, IAUISelectionControl selectionControl, IExtendedParameters context )
			{
			if ( null == m_extensionsMultiItems || 0 == m_extensionsMultiItems.Count )
				{
				return null;
				}

			AUICommandItemList returnValue = new AUICommandItemList ( "ContextMenu", "" );
			
			// Get the available commands from all registered command managers, so that they can be combined together into a menu 
			foreach ( IAUIMultiItemCommandManagerExtension extension in m_extensionsMultiItems )
				{
				AUICommandItemList commandItems = extension.GetCommandItems ( session,selectionControl, context );
				if ( null != commandItems && commandItems.Count > 0)
					{
					// We have some commands to combine together
					returnValue.AddRange ( commandItems );

					// Add a separator between the commands
					returnValue.Add ( new AUICommandItem ( "", "", "", "", true, true, true ) );
					}
				}
			
			// If there were no commands, then make sure to return null so that it's easier to check
			if ( returnValue.Count > 1 )
				{
				// We don't want the last separator we add in the loop above
				returnValue.RemoveAt ( returnValue.Count - 1 );
				return returnValue;
				}
			else
				{
				return null;
				}
			}
		
		/// <summary>
		/// Same merging rules again, using the column extensions to build a column header menu.
		/// </summary>
		public AUICommandItemList GetCommandItems ( ECSession session, AUIColumn column, IExtendedParameters context )
			{
			if ( null == m_extensionsColumns || 0 == m_extensionsColumns.Count )
				{
				return null;
				}

			AUICommandItemList returnValue = new AUICommandItemList ( "ContextMenu", "" );
			
			// Get the available commands from all registered command managers, so that they can be combined together into a menu 
			foreach ( IAUIColumnCommandManagerExtension extension in m_extensionsColumns )
				{
				AUICommandItemList commandItems = extension.GetCommandItems ( session, column, context );
				if ( null != commandItems && commandItems.Count > 0)
					{
					// We have some commands to combine together
					returnValue.AddRange ( commandItems );

					// Add a separator between the commands
					returnValue.Add ( new AUICommandItem ( "", "", "", "", true, true, true ) );
					}
				}
			
			// If there were no commands, then make sure to return null so that it's easier to check
			if ( returnValue.Count > 1 )
				{
				// We don't want the last separator we add in the loop above
				returnValue.RemoveAt ( returnValue.Count - 1 );
				return returnValue;
				}
			else
				{
				return null;
				}
			}
		}
	}
