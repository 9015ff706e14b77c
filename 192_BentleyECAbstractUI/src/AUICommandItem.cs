using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.XML;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Schema;

namespace Bentley.EC.AbstractUI
	{
	/// <summary>
	/// A menu entry carrying a command id, optional arguments and display state; its Items list
	/// makes it a sub menu as well.
	/// </summary>
	public class AUICommandItem
		{
		public delegate	void	UpdatedEventHandler ( AUICommandItem item );
		
		private		bool										m_isSeparator = false;
		private		bool										m_enabled = true;
		private		bool										m_checked = false;
		/// <summary>
		/// Visible defaults to false here, but every constructor sets it from its argument, so the
		/// default only matters if a constructor stops assigning it.
		/// </summary>
		private		bool										m_visible = false;
		private		string										m_imageID;
		private		string										m_label;
		private		string										m_description;
		private		AUICommandItemList							m_items;
		private		string										m_commandId;
		private		IExtendedParameters							m_commandArgs;
		int															m_displayStyle;
		int															m_type;
		
		/// <param name="commandId">Unique command identifier</param>
		/// <param name="commandArgs">Key, Value pairs to pass the command chosen by the user.</param>
		/// <param name="label">Label used to display the command item in a menu.</param>
		/// <param name="description">More detailed description of a command item.</param>
		/// <param name="imageID">Image ID to display in a menu with the command, if any</param>
		/// <param name="isSeparator">true if item is a separator between the commands in a menu</param>
		/// <param name="enabled">true if item is enabled for display</param>
		/// <param name="visible">true if item is visible for display</param>
		public AUICommandItem ( string commandId, IExtendedParameters commandArgs, string label, string description, string imageID, bool isSeparator, bool enabled, bool visible )
			{
			m_isSeparator = isSeparator;
			m_enabled = enabled;
			m_visible = visible;
			m_commandId = commandId;
			m_commandArgs = commandArgs;
			m_label = label;
			m_description = description;
			m_imageID = imageID;
			}
				
		/// <param name="commandId">Unique command identifier</param>
		/// <param name="label">Label used to display the command item in a menu.</param>
		/// <param name="description">More detailed description of a command item.</param>
		/// <param name="imageID">Image ID to display in a menu with the command, if any</param>
		/// <param name="isSeparator">true if item is a separator between the commands in a menu</param>
		/// <param name="enabled">true if item is enabled for display</param>
		/// <param name="visible">true if item is visible for display</param>
		public AUICommandItem ( string commandId, string label, string description, string imageID, bool isSeparator, bool enabled, bool visible )
			: this ( commandId, null, label, description, imageID, isSeparator, enabled, visible)
			{
			}

		/// <summary>
		/// Convenience form that builds an enabled, visible, non-separator item with no image and
		/// null command arguments.
		/// </summary>
		public AUICommandItem ( string commandId, string label, string description )
			: this ( commandId, label, description, "", false, true, true)
			{
			}

		/// <summary>
		/// Gets the underlying <see cref="AUICommandItemList"/> that represents the sub menu for this command item.
		/// </summary>
		public AUICommandItemList Items
			{
			get
				{
				// The sub menu list is created on first read, so reading Items on a plain command
				// item turns it into an empty sub menu holder rather than returning null.
				if ( m_items == null )
					{
					m_items = new AUICommandItemList();
					}

				return m_items;
				}
			}
			
		/// <summary>
		/// Gets or sets a value indicating if this represents a separator between the commands in a menu.
		/// </summary>
		public bool IsSeparator
			{
			get { return m_isSeparator; }
			// Unlike the other display setters, changing the separator flag does not raise
			// Updated, so a listening UI will not refresh for it.
			set { m_isSeparator = value; }
			}

		/// <summary>
		/// Gets or sets a value indicating if this command is enabled for display.
		/// </summary>
		public bool Enabled
			{
			get { return m_enabled; }
			set 
				{
				m_enabled = value;
				RaiseUpdated();
				}
			}

		/// <summary>
		/// Gets or sets a value indicating if this command is checked in display.
		/// </summary>
		public bool Checked
			{
			get { return m_checked; }
			set 
				{
				m_checked = value;
				RaiseUpdated();
				}
			}
		
		/// <summary>
		/// Gets or sets a value indicating if this command is visible for display.
		/// </summary>
		public bool Visible
			{
			get { return m_visible; }
			set 
				{
				m_visible = value;
				RaiseUpdated();
				}
			}
		
		/// <summary>
		/// Gets or sets the unique identifier of the command to execute.
		/// </summary>
		public string CommandId
			{
			get { return m_commandId; }
			set 
				{ 
				// The command id and arguments do not raise Updated because they affect execution
				// only, not what is drawn.
				m_commandId = value; 
				}
			}

		/// <summary>
		/// Gets or sets key, value pairs to pass to the executed command when the user chooses this AUICommandItem.
		/// </summary>
		public IExtendedParameters CommandArgs
			{
			get { return m_commandArgs; }
			set 
				{ 
				m_commandArgs = value; 
				}
			}

		/// <summary>
		/// Gets or sets the label to display for this command. 
		/// </summary>
		public string Label
			{
			get { return m_label; }
			set 
				{ 
				m_label = value;
				RaiseUpdated();
				}
			}
		
		/// <summary>
		/// Gets or sets a long description for the command.
		/// </summary>
		public string Description
			{
			get { return m_description; }
			set 
				{ 
				m_description = value;
				RaiseUpdated();
				}
			}

		/// <summary>
		/// Gets or sets the unique id of the image for display with the label on the command item.
		/// </summary>
		public string ImageID
			{
			get { return m_imageID; }
			set
				{
				m_imageID = value;
				RaiseUpdated();
				}
			}

		/// <summary>
		/// DisplayStyle and DisplayType are plain integers with no range checks; their meaning is
		/// left to the UI that reads them.
		/// </summary>
		public int DisplayStyle
			{
			get { return m_displayStyle; }
			set
				{
				m_displayStyle = value;
				RaiseUpdated();
				}
			}

		public int DisplayType
			{
			get { return m_type; }
			set
				{
				m_type = value;
				RaiseUpdated();
				}
			}
		
		/// <summary>
		/// The handler field is read outside the synchronized add and remove accessors, so
		/// subscribers may change while an update is being raised.
		/// </summary>
		private UpdatedEventHandler updated_handlers;

		/// <summary>
		/// Notifies a UI that a method or property has changed for this object.  A display update isn't immediate and occurs when a UI elects to update it's display.
		/// </summary>
		public event UpdatedEventHandler Updated
			{
			  // Synchronized locks on the instance, so adding and removing handlers from several
			  // threads cannot lose a subscription.
			  [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			  add
				{
				  updated_handlers += value;
				}
			  [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			  remove
				{
				  updated_handlers -= value;
				}
			}
		
		/// <summary>
		/// Lets a caller force a refresh notification after changing state that does not raise
		/// Updated itself, such as Items or IsSeparator.
		/// </summary>
		public void Update()
			{
			RaiseUpdated();
			}

		protected void RaiseUpdated()
			{
			// With no subscribers the delegate is null and raising must be skipped to avoid a
			// NullReferenceException.
			if ( updated_handlers != null )
				{
				updated_handlers ( this );
				}
			}
		}

	/// <summary>
	/// Separator with empty id, label, description and image; it is enabled and visible so menus
	/// still lay it out.
	/// </summary>
	public class AuiCommandSeparator : AUICommandItem
		{
		public AuiCommandSeparator ()
			:base ( "", "", "", "", true, true, true )
			{
			}
		}

	}
