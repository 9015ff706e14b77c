using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.UI;
using Bentley.EC.Persistence;
using Bentley.EC.AbstractUI;

namespace Bentley.EC.Controls
	{
	/// <summary>
	/// Panel that displays the details of the current selection.
	/// </summary>
	public class ECDetailsPanel : Control, IDelayedEventHookHandler
		{
		private const string INSTANCE_CHANGE_EVENT_LISTENER_ID = "ECDetailsPanelListener";
		public const string SUB_SELECTION_PROVIDER_ID = "ECDetailsPanel";        

		#region Private Members
		private RepositoryConnection m_connection ;
		private ContentControl   m_contentGridControl;
		private ICollection<string> m_delayedApplTypes;
		#endregion
					

		/// <summary>
		/// Constructor of the details panel
		/// </summary>
		/// <param name="session">Session to use</param>
		/// <param name="eventHub">Hub to use.</param>        
		public ECDetailsPanel(ECSession session, object eventHub)
			{
			// Create a view associated with the passed in eventHub if exists
			SelectionInfo selectionInfo = SelectionManager.Instance().GetSelection(eventHub);
			
			// A null selection passes null extended parameters, so the grid starts empty until the
			// first committed multi-selection event arrives.
			m_contentGridControl = new ContentControl(selectionInfo == null ? null : selectionInfo.ExtendedParameters);        

			m_contentGridControl.PanelBorderStyle = BorderStyle.FixedSingle;
			m_contentGridControl.Dock = DockStyle.Fill;
			m_contentGridControl.Session = session;
			m_contentGridControl.EventHub = eventHub;
			m_contentGridControl.HideRootNodes = true;
			m_contentGridControl.SubSelectionProviderId = SUB_SELECTION_PROVIDER_ID;
			m_contentGridControl.ListenForDelayedSelectionEvent = true;
			m_contentGridControl.RetainPreviousViewState = true;
			m_contentGridControl.UseEventExtendedParameters = true;
			m_contentGridControl.UpdateContentControlAutomatically = true;
			m_contentGridControl.PreferredDisplayType = "PreferredDisplayType_HorizontalLayout";

			if( selectionInfo != null && selectionInfo.SelectionControl != null )
				{
				bool suppressEvents = m_contentGridControl.SuppressEventsFire;
				try
					{
					// Events stay suppressed while the initial base nodes are loaded and the
					// sub-selection restored, so this setup fires no selection events; the
					// previous flag is restored in finally even if loading throws.
					m_contentGridControl.SuppressEventsFire = true;

					m_contentGridControl.SetBaseNodes(selectionInfo.Connection, selectionInfo.SelectionControl.SelectedDisplayItems);
					// The instance-change listener is switched on for the starting connection
					// before it is stored, so Dispose and later connection swaps switch off the
					// same connection.
					SetInstanceChangeEventOptions(selectionInfo.Connection, true);
					m_connection = selectionInfo.Connection;
	            
					if( selectionInfo.SelectionControl.SelectedDisplayItemsCount > 0)
						{
						if(!String.IsNullOrEmpty(selectionInfo.DisplayLabel))
							{
							// The label is built once here without going through DisplayLabel, so
							// DisplayLabelChanged is not raised during construction. Example:
							// selection label "Pipe" gives "Details (Pipe)".
							m_displayLabel += String.Format (CultureInfo.CurrentCulture, " ({0})", selectionInfo.DisplayLabel);
							}
						}

					ContentControl.ContentPanel panel = ContentControl.FindControlByType(m_contentGridControl, typeof(ContentControl.ListGridContentPanel)) as ContentControl.ContentPanel;
					if( panel != null )
						panel.RestoreSubSelection ();
					}
				finally
					{
					m_contentGridControl.SuppressEventsFire = suppressEvents;
					}
				}

			Controls.Add(m_contentGridControl);

			 // The matching unregister is in Dispose; without it the hook manager keeps calling
			 // back into a disposed panel.
			 EventHookManager.RegisterDelayedEventHook (this);
			}

		/// <summary>
		/// Disposes the panel.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
			{
			if(disposing)
				{
				// A null connection is ignored by SetInstanceChangeEventOptions, so disposing a
				// panel that never had a selection is harmless.
				SetInstanceChangeEventOptions(m_connection, false);
				EventHookManager.UnregisterDelayedEventHook (this);
				}

			base.Dispose(disposing);
			}

		/// <summary>
		/// Starts as the plain localized label and only gains a " (label)" suffix when a selection
		/// has items.
		/// </summary>
		private string m_displayLabel = LocalizedStrings.Label_Details;

		/// <summary>
		/// Event fired when DisplayLabel is changed.
		/// </summary>
		public event EventHandler DisplayLabelChanged;

		/// <summary>
		/// Gets the details panel's display label.
		/// </summary>
		public string DisplayLabel 
			{
			get { return m_displayLabel; }
			private set 
				{
				// Equal labels return early, so repeated identical selections raise no
				// DisplayLabelChanged.
				if( m_displayLabel == value )
					{
					return;
					}
				m_displayLabel = value;
				if( DisplayLabelChanged != null )
					{
					DisplayLabelChanged (this, new EventArgs ());
					}
				}
			} 

		/// <summary>
		/// Check if the Details View is read-only.
		/// </summary>
		public bool ReadOnly
			{
			get { return m_contentGridControl.ReadOnly; }
			set { m_contentGridControl.ReadOnly = value; }
			}

		/// <summary>
		/// Get/sets whether or not classes are 'filterable'... that is, can be selectively included or excluded (by unchecking them)
		/// in the 'visible types' list.
		/// </summary>
		public bool AllowFilterByClass
			{
			get { return m_contentGridControl.AllowFilterByClass; }
			set { m_contentGridControl.AllowFilterByClass = value; }
			}

		/// <summary>
		/// Get/sets whether the functionality to export the Details grid as an Excel or XPS file(s) is disabled/enabled.
		/// </summary>
		public bool DisableExportFunctionality
			{
			get { return m_contentGridControl.DisableExportFunctionality; }
			set { m_contentGridControl.DisableExportFunctionality = value; }
			}

		/// <summary>
		/// Gets/sets custom Filter List to use for filtering after it's been initialized.
		/// </summary>
		public ECFilterList PropertyPaneFilterList
			{
			get
				{
				// A filter list is created on first read, so callers never get null back.
				if(m_contentGridControl.FilterList == null)
					m_contentGridControl.FilterList = new ECFilterList();
				return m_contentGridControl.FilterList;
				}
			set { m_contentGridControl.FilterList = value; }
			}

		/// <summary>
		/// Gets/sets custom menu provider to use for right click menu. This will replace the default menu provider(s).
		/// </summary>
		public ECMenuProviderList PropertyPaneMenuProviderList
			{
			get
				{
				// A menu provider list is created on first read, so callers never get null back.
				if(m_contentGridControl.MenuProviderList == null)
					m_contentGridControl.MenuProviderList = new ECMenuProviderList();
				return m_contentGridControl.MenuProviderList;
				}
			set { m_contentGridControl.MenuProviderList = value; }
			}

		#region IDelayedEventHookHandler implmentation
		public ICollection<string> DelayedApplicationTypes
			{
			get
				{
				// Built on first use and only ever lists the multi-selection application, so only
				// those delayed events reach the callback.
				if( m_delayedApplTypes == null )
					{
					m_delayedApplTypes = new List<string> ();
					m_delayedApplTypes.Add (AbstractUI.MultiSelectedEvent.APPLICATION);
					}
				return m_delayedApplTypes;
				}
			}

		/// <summary>
		/// the delayed selection event callback
		/// </summary>
		/// <param name="application"></param>
		/// <param name="hookCode"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public bool DelayedEventCallback(string application, int hookCode, object args)
			{
			// delayed multi selection event
			if( application == AbstractUI.MultiSelectedEvent.APPLICATION && hookCode == Bentley.EC.AbstractUI.KeyMultiSelectedEvent.EVENTCODE ) 
				{
				// The cast gives null for other argument types, and that null is then
				// dereferenced.
				Bentley.EC.AbstractUI.KeyMultiSelectedEvent multiSelectedEvent = args as Bentley.EC.AbstractUI.KeyMultiSelectedEvent;

				// The listener is turned on for the new connection before the old one is turned
				// off, then the field is updated, so exactly one connection is listened to.
				if( m_connection != multiSelectedEvent.RepositoryConnection )
					{
					SetInstanceChangeEventOptions (multiSelectedEvent.RepositoryConnection, true);
					SetInstanceChangeEventOptions (m_connection, false);
					m_connection = multiSelectedEvent.RepositoryConnection;
					}

				// Sub-selections return false, so the label stays as it was for them.
				if( !multiSelectedEvent.IsSubSelection ) // Do not display details of sub selection. Reject it and return only events selection
					{
					string newDisplayLabel = LocalizedStrings.Label_Details;
					// The suffix needs both a non-empty label and at least one selected item;
					// otherwise the label resets to the plain text.
					if( (!String.IsNullOrEmpty (multiSelectedEvent.DisplayLabel)) && (multiSelectedEvent.SelectionControl.SelectedDisplayItemsCount > 0) )
						{
						newDisplayLabel += String.Format (CultureInfo.CurrentCulture, " ({0})", multiSelectedEvent.DisplayLabel);
						}

					DisplayLabel = newDisplayLabel;
					
					return true;  // handled
					}
				}
			return false;  // not handled
			}
		#endregion

		#region Helper methods
		/// <summary>
		/// Both enabling and disabling go through this one listener id, so turning it off undoes
		/// only this panel's options on that connection.
		/// </summary>
		private static void SetInstanceChangeEventOptions(RepositoryConnection connection, bool activate)
			{
			if( connection == null )
				return;

			InstanceChangeEventOptions options = InstanceChangeEventOptions.GetInstanceChangeEventOptions (connection);
			InstanceChangeEventOptionsValues optionsValues = options.GetInstanceChangeEventOptionsById (INSTANCE_CHANGE_EVENT_LISTENER_ID);
			optionsValues.IncludeInstanceInEvents = activate;
			optionsValues.ListenToInstanceChangeEvents = activate;
			optionsValues.ListenToUndoRedoEvents = activate;
			}
		#endregion
		}
	}
