/*
 * Declares the constants, state fields, designer-control fields, events and constructors of a
 * WinForms differencing control that pairs a Telerik RadGridView of objects with a tab control
 * filled by tab-page plugins. The constructor records its flags and runs InitializeComponent. It
 * then creates the plugin manager and registers one PropertiesTabPagePlugin2. Next it sets icons,
 * tooltips and texts from resources, sets the update and preview button states and the
 * status-filter toggles, and styles the status-bar counters. Grid setup runs last. Four of the
 * public events keep no handlers of their own: their accessors hand each subscription to the first
 * PropertiesTabPagePlugin2 found in the plugin manager, so they depend on the constructor having
 * registered that plugin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.Xml.Serialization;
using System.Security.Cryptography;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.DesignSync;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;
using Bentley.ECExchange.Differencing;
using Bentley.Exceptions;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.ECObjects;
using Telerik.WinControls.Data;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Bentley.ECSystem.Configuration;

namespace Bentley.DesignSync.Controls
{
    public partial class DifferencingControl2 : IDifferencingControlBase
		{

			#region Constants

			/// <summary>
			/// Column names used by this control's grid; code that reads a column by name must use
			/// the same string, so changing a value here changes which column those lookups find.
			/// </summary>
			private const string OBJECT_TYPE_COLUMNNAME = "ObjectType";
			private const string OBJECT_LABEL_COLUMNNAME = "ObjectLabel";
			private const string DIFFSTATUS_COLUMNNAME = "DifferencingStatus";
			private const string OBJECT_SELECTEDDISPLAY_COLUMNNAME = "ObjectSelectedDisplay";
            private const string ACCEPTED_STATE_COLUMNNAME = "AcceptedState";
            private const string INDEX_COLUMNNAME = "Index";
            private const string PARENTINDEX_COLUMNNAME = "ParentIndex";
            /// <summary>
            /// Maximum width for the selection column; treated as a fixed limit rather than derived
            /// from content.
            /// </summary>
            private const int OBJECT_SELECTED_MAX_COLUMN_WIDTH = 59;

		/// <summary>
		/// Settings key for the stored grid column widths, which pair with
		/// m_dictAppSettingsColumnsWidth (column name to width).
		/// </summary>
		private const string APPSETTINGS_COLUMN_WIDTH = "DifferencingControl2.ObjectsGrid.ColumnWidths";

		#endregion

			#region Private Members

			private IHostAppDifferencingControl m_hostApplication;
			private PluginManager m_pluginManager;
			/// <summary>
			/// Null until assigned outside the constructor; the constructor does not set it.
			/// </summary>
			private ObjectStatusCollection m_objectStatusCollection;
			/// <summary>
			/// Created empty by the constructor; instances are keyed by IECKey, so adding a second
			/// instance for an existing key needs an indexer write, since Dictionary.Add throws on
			/// duplicates.
			/// </summary>
			private Dictionary<IECKey, IECInstance> m_newEcInstanceList;
			private Dictionary<string, int> m_dictAppSettingsColumnsWidth;
            /// <summary>
            /// Created empty by the constructor; being a HashSet, adding the same ECKey twice
            /// leaves one entry.
            /// </summary>
            private HashSet<ECKey> m_equalInstancesWithModifiedRels;
            private ISourceObjectSet m_sourceObjectSet;
			private ComponentViewToolBar m_componentViewToolBar;
			private IComponentViewHandler m_componentViewHandler;
			/// <summary>
			/// Flag for skipping grid cell-value-changed handling while it is set.
			/// </summary>
			private bool m_ignoreGridViewCellValueChangeEvent;
			private List<UserGridColumn> m_userColumns;
			/// <summary>
			/// Stack of key lists, created empty by the constructor; the most recently pushed list
			/// is the one Pop or Peek returns.
			/// </summary>
			private Stack<IList<IECKey>> m_objectsGridListHistory;
			/// <summary>
			/// Set of keys, so duplicates collapse to one entry; left null by the constructor.
			/// </summary>
			private HashSet<IECKey> m_checkedRowSavedList;
			private FilterDescriptorCollection m_filterDescriptorCollection;
			private IECKey m_selectedRowSavedKey;
			private Form m_hostingForm;
			/// <summary>
			/// Copy of the constructor argument; the parameterless constructor passes true.
			/// </summary>
			private bool m_autoInitialize;
			private DifferencingControlDisplayMode m_displayMode;
			private long m_selectedRowsCount;
			/// <summary>
			/// True only when the control was constructed under the Windows Forms designer, as
			/// reported by LicenseManager.UsageMode.
			/// </summary>
			private bool m_designMode;
			private bool m_showPreviewButton;
			/// <summary>
			/// Set to true by the constructor.
			/// </summary>
			private bool m_displayNewModel;
			private bool m_homeButtonClicked;
			private GridViewRowInfo m_gridViewRowInfoSelectionStart;
			private HashSet<IECKey> m_objectsGridViewKeysList;
			private ObjectGridListSource m_objectGridListSource;
			private ObjectGridDataItemManager m_gridRowManager;
			private Dictionary<IECKey, ObjectSetInfo> m_objectSetInfoDict;
			private RadCheckBoxElement m_objectSelectedColumnHeaderCheckBox;
			private bool m_objectGridEventsSubscribed;

			/// <summary>
			/// Nullable so that "never set" is distinct from an explicit true or false.
			/// </summary>
			private bool? m_enableUpdatebutton;
			/// <summary>
			/// Null means no highlight color has been chosen.
			/// </summary>
			private Color? m_rowHighlightColor = null;
			/// <summary>
			/// Starts at 2 and is not changed by the constructor.
			/// </summary>
			private double m_zoomFactor = 2;
			private string m_statusBarText = "";
			private string m_sortColumnName = "";
			/// <summary>
			/// Both grid columns start shown.
			/// </summary>
			private bool m_showObjectsGridTypeColumn = true;
			private bool m_showObjectsGridLabelColumn = true;
			private string m_filterChangeSearchCriteria = "";

		#endregion

			#region Designer Controls

			private System.ComponentModel.IContainer components;
			private System.Windows.Forms.Button UpdateButton;
			private System.Windows.Forms.Button RejectButton;
			private System.Windows.Forms.SplitContainer splitContainer1;
			private System.Windows.Forms.TabControl PluginTabControl;
			private System.Windows.Forms.Button PreviewButton;
			private System.Windows.Forms.ToolStrip AcceptedStateToolStrip2;
			private System.Windows.Forms.ToolStripButton toolStripAccept;
			private System.Windows.Forms.ToolStripButton toolStripReject;
			private System.Windows.Forms.ToolStripButton toolStripUndecide;
			private System.Windows.Forms.ToolStrip toolStripFilters;
			private System.Windows.Forms.ToolStripButton toolStripButtonLoadNew;
			private System.Windows.Forms.ToolStripButton toolStripButtonLoadDeleted;
			private System.Windows.Forms.ToolStripButton toolStripButtonLoadModified;
			private System.Windows.Forms.ToolStripButton toolStripButtonLoadEqual;
			private System.Windows.Forms.ToolStripSeparator toolStripSeparatorStatusChange;
			private System.Windows.Forms.ToolStripButton SettingsToolStripButton;
			private System.Windows.Forms.Button DisplayModelButton;
			private System.Windows.Forms.ToolStripButton toolStripButtonHome;
			private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
			private System.Windows.Forms.ToolStripButton toolStripButtonBack;
			private System.Windows.Forms.ToolStripLabel toolStripLabelObjects;
			private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
			private System.Windows.Forms.ToolStripLabel labelObjectCount;
			private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
			private System.Windows.Forms.Panel buttonsPanel;
			private Telerik.WinControls.UI.RadGridView ObjectsRadGrid;
			private System.Windows.Forms.ToolStripButton toolStripGroupBy;
			private System.Windows.Forms.ToolStripButton toolStripSearchRow;
			private System.Windows.Forms.ToolStripButton toolStripHierarchy;
			private System.Windows.Forms.StatusStrip StatusStrip;
			private System.Windows.Forms.ToolStripStatusLabel StatusLabelHostText;
			private System.Windows.Forms.ToolStripStatusLabel StatusLabelModifiedCount;
			private System.Windows.Forms.ToolStripStatusLabel StatusLabelAddedCount;
			private System.Windows.Forms.ToolStripStatusLabel StatusLabelDeletedCount;
			private System.Windows.Forms.ToolStripStatusLabel StatusLabelUnchangedCount;
			private System.Windows.Forms.Panel StatusPanel;
			private System.Windows.Forms.ToolStripButton toolStripSelectAllButton;
			private System.Windows.Forms.ToolStripButton toolStripClearAll;
			private System.Windows.Forms.ToolStripSeparator toolStripSeparatorAcceptState;

			#endregion

			#region Public Members/Events

			/// <summary>
			/// Field-like events raised by this class; each is null until a handler subscribes, so
			/// raising code has to check for null.
			/// </summary>
			public override event DifferencingPreviewClickedEventHandler PreviewButtonClicked;
			public override event DifferencingAcceptClickedEventHandler AcceptButtonClicked;
			public override event DifferencingRejectClickedEventHandler RejectButtonClicked;
			public override event DifferencingDisplayModelClickedEventHandler DisplayModelButtonClicked;

			/// <summary>
			/// Stores no handlers itself: add and remove go to the first PropertiesTabPagePlugin2
			/// in the plugin manager and stop there. If no such plugin is registered, subscribing
			/// does nothing. The handler must be removed while the same plugin is still the first
			/// match, or it stays attached to that plugin.
			/// </summary>
			public override event EventHandler<PropertyRowAddingEventArgs> PropertyRowAdding
			{
				add
				{
					foreach (ITabPagePlugin itpp in m_pluginManager.TabPagePlugins)
					{
						PropertiesTabPagePlugin2 pp = itpp as PropertiesTabPagePlugin2;
						if (null != pp)
						{
							pp.PropertyRowAdding += value;
							break;
						}
					}
				}
				remove
				{
					foreach (ITabPagePlugin itpp in m_pluginManager.TabPagePlugins)
					{
						PropertiesTabPagePlugin2 pp = itpp as PropertiesTabPagePlugin2;
						if (null != pp)
						{
							pp.PropertyRowAdding -= value;
							break;
						}
					}
				}
			}

			/// <summary>
			/// Forwards to the same first PropertiesTabPagePlugin2 as PropertyRowAdding, so the
			/// same rules about a missing plugin and the matching remove apply.
			/// </summary>
			public event EventHandler<UserRowAddingEventArgs> UserPropertyRowsAdding
			{
				add
				{
					foreach (ITabPagePlugin itpp in m_pluginManager.TabPagePlugins)
					{
						PropertiesTabPagePlugin2 pp = itpp as PropertiesTabPagePlugin2;
						if (null != pp)
						{
							pp.UserPropertyRowsAdding += value;
							break;
						}
					}
				}
				remove
				{
					foreach (ITabPagePlugin itpp in m_pluginManager.TabPagePlugins)
					{
						PropertiesTabPagePlugin2 pp = itpp as PropertiesTabPagePlugin2;
						if (null != pp)
						{
							pp.UserPropertyRowsAdding -= value;
							break;
						}
					}
				}
			}

			/// <summary>
			/// Also forwarded to the first PropertiesTabPagePlugin2 only; it has no effect when
			/// none is registered.
			/// </summary>
			public event EventHandler<PopulateUserPropertiesFromPropertyValueEventArgs> PopulateUserPropertiesFromPropertyValue
			{
				add
				{
					foreach (ITabPagePlugin itpp in m_pluginManager.TabPagePlugins)
					{
						PropertiesTabPagePlugin2 pp = itpp as PropertiesTabPagePlugin2;
						if (null != pp)
						{
							pp.PopulateUserPropertiesFromPropertyValue += value;
							break;
						}
					}
				}
				remove
				{
					foreach (ITabPagePlugin itpp in m_pluginManager.TabPagePlugins)
					{
						PropertiesTabPagePlugin2 pp = itpp as PropertiesTabPagePlugin2;
						if (null != pp)
						{
							pp.PopulateUserPropertiesFromPropertyValue -= value;
							break;
						}
					}
				}
			}

			/// <summary>
			/// Forwards validation handlers to the first PropertiesTabPagePlugin2 only. This
			/// differs from ObjectAcceptStateValidating below, which this class holds and raises
			/// itself.
			/// </summary>
			public override event EventHandler<PropertyAcceptedStateValidatingEventArgs> PropertyAcceptStateValidating
			{
				add
				{
					foreach (ITabPagePlugin itpp in m_pluginManager.TabPagePlugins)
					{
						PropertiesTabPagePlugin2 pp = itpp as PropertiesTabPagePlugin2;
						if (null != pp)
						{
							pp.PropertyAcceptStateValidating += value;
							break;
						}
					}
				}
				remove
				{
					foreach (ITabPagePlugin itpp in m_pluginManager.TabPagePlugins)
					{
						PropertiesTabPagePlugin2 pp = itpp as PropertiesTabPagePlugin2;
						if (null != pp)
						{
							pp.PropertyAcceptStateValidating -= value;
							break;
						}
					}
				}
			}

			/// <summary>
			/// Unlike the property-level events above, these are ordinary events stored on this
			/// control.
			/// </summary>
			public override event EventHandler<ObjectAcceptedStateValidatingEventArgs> ObjectAcceptStateValidating;
			public event EventHandler<ObjectAcceptedStateChangedEventArgs> ObjectAcceptStateChanged;
            public event EventHandler<ToolStripButtonClickedEventArgs> HierarchyButtonClicked;
			#endregion

			#region Construction

			/// <summary>
			/// Builds the control in a fixed order: designer controls first, then the plugin
			/// manager and collections, then resource texts and images, button and filter state,
			/// the status bar, and finally grid setup. Every control-property assignment needs
			/// InitializeComponent to have run first, because that call creates the controls.
			/// </summary>
			public DifferencingControl2(bool autoInitialize)
			{
				m_autoInitialize = autoInitialize;
				// Checked at construction time so that later code can tell designer hosting apart
				// from a running application.
				m_designMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
				m_displayNewModel = true;
				// Must come before any access to UpdateButton, the toolstrip buttons or the status
				// labels; those fields are null until this call creates them.
				InitializeComponent();
				DisplayModelButton.Visible = false;
				// Created before any subscriber can reach the forwarding event accessors; those
				// accessors walk m_pluginManager.TabPagePlugins and would throw on a null manager.
				m_pluginManager = new PluginManager();
				m_objectsGridListHistory = new Stack<IList<IECKey>>();
				m_newEcInstanceList = new Dictionary<IECKey, IECInstance>();
                m_equalInstancesWithModifiedRels = new HashSet<ECKey>();
				// This registration gives PropertyRowAdding, UserPropertyRowsAdding,
				// PopulateUserPropertiesFromPropertyValue and PropertyAcceptStateValidating their
				// target. Without it, those subscriptions would silently do nothing.
				m_pluginManager.RegisterTabPagePlugin(new PropertiesTabPagePlugin2());
				this.SettingsToolStripButton.Visible = false;
				//Set Icons for all the toolstripbutton.
				toolStripButtonLoadModified.Image = Bentley.DesignSync.Controls.Resources.Icons.modifiedico.ToBitmap();
				toolStripButtonLoadNew.Image = Bentley.DesignSync.Controls.Resources.Icons.added.ToBitmap();
				toolStripButtonLoadDeleted.Image = Bentley.DesignSync.Controls.Resources.Icons.deleted1.ToBitmap();
				toolStripButtonLoadEqual.Image = Bentley.DesignSync.Controls.Resources.Icons.unchanged.ToBitmap();
				SettingsToolStripButton.Image = Bentley.DesignSync.Controls.Resources.Icons.Settings;
				toolStripButtonHome.Image = Bentley.DesignSync.Controls.Resources.Icons.home.ToBitmap();
				toolStripButtonBack.Image = Bentley.DesignSync.Controls.Resources.Icons.back.ToBitmap();
				toolStripGroupBy.Image = Bentley.DesignSync.Controls.Resources.Icons.Program_Group;
				toolStripSearchRow.Image = Bentley.DesignSync.Controls.Resources.Icons.browse.ToBitmap();
                toolStripHierarchy.Image = Bentley.DesignSync.Controls.Resources.Icons.Hierarchy.ToBitmap();
				//Set the tooltips for all the toolstripbutton.
				toolStripButtonLoadModified.ToolTipText = DiffResources.LOAD_MODIFIED;
				toolStripButtonLoadNew.ToolTipText = DiffResources.LOAD_ADDED;
				toolStripButtonLoadDeleted.ToolTipText = DiffResources.LOAD_DELETED;
				toolStripButtonLoadEqual.ToolTipText = DiffResources.LOAD_UNCHANGED;
				this.SettingsToolStripButton.ToolTipText = DiffResources.SETTINGS_STRING;
				toolStripButtonHome.ToolTipText = DiffResources.HOME_STRING;
				toolStripButtonBack.ToolTipText = DiffResources.BACK_STRING;
				toolStripGroupBy.ToolTipText = DiffResources.SHOW_GROUPBY;
				toolStripSearchRow.ToolTipText = DiffResources.SHOW_SEARCH;
                toolStripHierarchy.ToolTipText = DiffResources.SHOW_HIERACHAL_VIEW;
				//Set the Texts for all the Tool Strip Items.
				toolStripLabelObjects.Text = DiffResources.OBJECTS_STRING;
				toolStripSelectAllButton.Text = DiffResources.SELECTALL_STRING;
				toolStripSelectAllButton.ToolTipText = DiffResources.SELECTALL_STRING;
				toolStripClearAll.Text = DiffResources.CLEARALL_STRING;
				toolStripClearAll.ToolTipText = DiffResources.CLEARALL_STRING;
				toolStripAccept.Text = DiffResources.ACCEPT_STRING;
				toolStripAccept.ToolTipText = DiffResources.ACCEPT_STRING;
				toolStripReject.Text = DiffResources.REJECT_STRING;
				toolStripReject.ToolTipText = DiffResources.REJECT_STRING;
				toolStripUndecide.Text = DiffResources.UNDECIDE_STRING;
				toolStripUndecide.ToolTipText = DiffResources.UNDECIDE_STRING;
				//Set the Texts for all the buttons.
				DisplayModelButton.Text = DiffResources.DISPLAYNEWMODEL_STRING;
				PreviewButton.Text = DiffResources.PREVIEW_STRING;
				UpdateButton.Text = DiffResources.UPDATE_REPOSITORY_STRING;
				RejectButton.Text = DiffResources.CANCEL_STRING;
                // This is to Enable or Disable the Update Button and this is very much in sync with preview button.
                SetUpdateButtonEnabledState(false);
                // This is to decide the state whether the preview on double click has to be visible or not and the preview button state cannot be
		        // changed separately once set using this API..
                SetPreviewButtonVisibleState();
				// Initial status filters: the added, modified and deleted toggles start checked
				// and the unchanged toggle starts unchecked.
				toolStripButtonLoadNew.Checked = true;
				toolStripButtonLoadModified.Checked = true;
				toolStripButtonLoadDeleted.Checked = true;
				toolStripButtonLoadEqual.Checked = false;
				//To change the Status Bar text.
				StatusLabelAddedCount.ForeColor = Utilities.GetTextColorForDiffStatus(DiffStatus.New);
				StatusLabelAddedCount.BorderStyle = Border3DStyle.Etched;
				StatusLabelAddedCount.BorderSides = ToolStripStatusLabelBorderSides.Right;
				StatusLabelDeletedCount.ForeColor = Utilities.GetTextColorForDiffStatus(DiffStatus.Deleted);
				StatusLabelDeletedCount.BorderStyle = Border3DStyle.Etched;
				StatusLabelDeletedCount.BorderSides = ToolStripStatusLabelBorderSides.Right;
				StatusLabelModifiedCount.ForeColor = Utilities.GetTextColorForDiffStatus(DiffStatus.Modified);
				StatusLabelModifiedCount.BorderStyle = Border3DStyle.Etched;
				StatusLabelModifiedCount.BorderSides = ToolStripStatusLabelBorderSides.Right;
				StatusLabelUnchangedCount.ForeColor = Utilities.GetTextColorForDiffStatus(DiffStatus.Equal);
				StatusLabelUnchangedCount.BorderStyle = Border3DStyle.Etched;
				StatusLabelUnchangedCount.BorderSides = ToolStripStatusLabelBorderSides.Right;
				// Each counter reads as the status text followed by a space and a count. For
				// example, the modified label becomes the modified status text plus " 0" until a
				// real count replaces it.
				StatusLabelModifiedCount.Text = Utilities.GetChangeTextForDiffStatus(DiffStatus.Modified) + " " + "0";
				StatusLabelAddedCount.Text = Utilities.GetChangeTextForDiffStatus(DiffStatus.New) + " " + "0";
				StatusLabelDeletedCount.Text = Utilities.GetChangeTextForDiffStatus(DiffStatus.Deleted) + " " + "0";
				StatusLabelUnchangedCount.Text = Utilities.GetChangeTextForDiffStatus(DiffStatus.Equal) + " " + "0";
				// Shows whatever m_statusBarText holds at construction; its field initializer sets
				// it before this runs.
				StatusLabelHostText.Text = m_statusBarText;
				// Runs last, so grid setup sees the finished toolstrip, filter and status-bar
				// state.
				ObjectsRadGridSetup();
			}

			/// <summary>
			/// The parameterless form, which the Windows Forms designer requires, chains to the
			/// main constructor with autoInitialize set to true.
			/// </summary>
			public DifferencingControl2() : this(true)
			{
			}

		#endregion
		}
}
