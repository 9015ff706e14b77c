/*
 * Shows the properties of a set of EC instances in a grid docked inside this panel, with optional
 * Save and Undo buttons that commit or revert edits held by a ContentServicePageableContainer. The
 * constructor reads two custom attributes from the container's content group: one picks between an
 * ECPropertyPane and a plain MultiPropertyGrid fed by an ECMultiInstancePropertyAdapter, and the
 * other can leave out the buttons. When the buttons are shown, container events switch them on and
 * off. A commit or revert event also refreshes the grid. Dispose unhooks those events and disposes
 * both the grid and the container, so this panel owns the container passed in.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using Bentley.UI.Attributes;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.EC;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.XML;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.EC.Presentation.Content;

namespace Bentley.EC.Controls
{
	//=======================================================================================
    // @bsiclass
	//=======================================================================================
	internal class PropertyPaneContentGroup : System.Windows.Forms.Panel
	{	
        /// <summary>
        /// Passed both to the adapter or pane and to the grid's StateFileName, so both use one
        /// saved-state name.
        /// </summary>
        private const string    StateSavingFileName = "PropertyPaneContentGroup";

        private System.Windows.Forms.Button             m_saveButton;
        private System.Windows.Forms.Button             m_undoButton;

        /// <summary>
        /// Holds either an ECPropertyPane or a MultiPropertyGrid, depending on
        /// m_showECPropertyPane. ContainerUnModified casts it back on that same flag.
        /// </summary>
        private MultiPropertyGrid                       m_ecPropGrid;
        private ContentServicePageableContainer         m_container;
        /// <summary>
        /// Only set on the MultiPropertyGrid path; it stays null when m_showECPropertyPane is true.
        /// </summary>
        private ECMultiInstancePropertyAdapter          m_propertyAdapter;
        /// <summary>
        /// Defaults to false, so a content group without the attribute, or with a null value, gets
        /// the adapter-driven MultiPropertyGrid.
        /// </summary>
        private bool                                    m_showECPropertyPane;

		//===================================================================================
        // @bsimethod                                               
		//===================================================================================
		public PropertyPaneContentGroup(ContentServicePageableContainer container, ECInstanceListSet instanceSet, ECFilterList filterList, ECMenuProviderList menuProviderList)
		{			
            Initialize(container, instanceSet, filterList, menuProviderList);
        }

        
		//===================================================================================
        // @bsimethod                                               
		//===================================================================================
        private void Initialize(ContentServicePageableContainer container, ECInstanceListSet instanceSet, ECFilterList filterList, ECMenuProviderList menuProviderList)
        {
            m_container = container;
            object showECPropPane = null;
            // The stored value is cast straight to bool, so an attribute value that is not null
            // and not a bool throws here.
            if (null != m_container.ContentGroup && m_container.ContentGroup.CustomAttributes.ContainsKey("ShowECPropertyPane"))
            {
                showECPropPane = m_container.ContentGroup.CustomAttributes["ShowECPropertyPane"];
                if (null != showECPropPane)
                    m_showECPropertyPane = (bool)showECPropPane;
            }

            // Inner panel that hosts the grid. It is inset 5 px on the left and right and leaves
            // 40 px at the bottom, where the buttons sit at Height - 30. Anchoring all four sides
            // keeps those margins when this panel is resized.
            System.Windows.Forms.Panel tmp = new System.Windows.Forms.Panel();
            // Sized from this panel's size at construction time, before any parent layout. The
            // anchors, not these numbers, set the final size.
            tmp.Width = this.Width - 10;
            tmp.Height = this.Height - 40;
            tmp.Location = new System.Drawing.Point(5, 5);
            tmp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(tmp);

            if (m_showECPropertyPane)
            {
                // Now get instance properties
                m_ecPropGrid = new ECPropertyPane(instanceSet, filterList, menuProviderList, StateSavingFileName, true, true, true, string.Empty, 200);
            }
            else
            {
                // Now get instance properties
                m_ecPropGrid = new MultiPropertyGrid(200);
                // The null last argument is passed as is. The descriptors the adapter builds are
                // what the grid shows below.
                m_propertyAdapter = new ECMultiInstancePropertyAdapter(instanceSet, filterList, menuProviderList, StateSavingFileName, null);

                IList descriptors = m_propertyAdapter.GetTypeDescriptors();

                //please set these information before the descriptor list is attached to the property grid.
                m_ecPropGrid.ShowObjects(descriptors);
            }

            // Set on both paths, after the grid has been created and filled.
            m_ecPropGrid.StateFileName = StateSavingFileName;
            m_ecPropGrid.Dock = DockStyle.Fill;
            tmp.Controls.Add(m_ecPropGrid);

            // Returns before any button is made or any container event is hooked when the group's
            // attribute under this key is false. ContainerModified and ContainerUnModified then
            // never run, and m_saveButton stays null.
            if (null != m_container.ContentGroup && m_container.ContentGroup.CustomAttributes.ContainsKey("ShowPropertyPaneButtons ") && !(bool)m_container.ContentGroup.CustomAttributes["ShowPropertyPaneButtons "])
                return;

            ShowButtons();
        }

        
        //=====================================================================================
        // @bsimethod
        //=====================================================================================
        private void ShowButtons()
        {
            m_saveButton = new System.Windows.Forms.Button();
            m_saveButton.Text = LocalizedStrings.ContentControl_Save;
            m_saveButton.Enabled = false;
            m_saveButton.Width = 60;
            m_saveButton.Height = 20;
            // Both buttons are 60 px wide and 10 px apart. For a width of 300, Save covers x 160
            // to 220 and Undo covers 230 to 290, both 30 px above the bottom edge.
            m_saveButton.Location = new System.Drawing.Point(this.Width - 140, this.Height - 30);
            m_saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            // Tag carries the container so a handler can reach it from the button.
            m_saveButton.Tag = m_container;
            this.Controls.Add(m_saveButton);

            m_undoButton = new System.Windows.Forms.Button();
            m_undoButton.Text = LocalizedStrings.ContentControl_Undo;
            m_undoButton.Enabled = false;
            m_undoButton.Width = 60;
            m_undoButton.Height = 20;
            m_undoButton.Location = new System.Drawing.Point(this.Width - 70, this.Height - 30);
            m_undoButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            m_undoButton.Tag = m_container;
            this.Controls.Add(m_undoButton);

            // register for property changes
            m_container.ContainerChangesCommitted += new ContentServicePageableContainer.ContainerEventHandler(ContainerUnModified);
            m_container.ContainerChangesReverted += new ContentServicePageableContainer.ContainerEventHandler(ContainerUnModified);
            // A modification enables the buttons, and either commit or revert disables them again
            // through ContainerUnModified.
            m_container.ContainerModified += new ContentServicePageableContainer.ContainerModificationHandler(ContainerModified);

            // hook up event handlers for cell editors
            m_undoButton.Click += new EventHandler(undoButton_Click);
            m_saveButton.Click += new EventHandler(saveButton_Click);
        }

		//===================================================================================
        // @bsimethod                                               
		//===================================================================================
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup only runs on an explicit Dispose, not from the finalizer path.
			if( disposing )
			{
                if (null != m_ecPropGrid)
                {
                    m_ecPropGrid.Dispose();
                    m_ecPropGrid = null;
                }

                if (null != m_container)
                {
                    // A new delegate for the same instance method compares equal to the one added,
                    // so these lines remove the handlers hooked in ShowButtons. If no buttons were
                    // shown, nothing was hooked and the removal does nothing.
                    m_container.ContainerChangesCommitted -= new ContentServicePageableContainer.ContainerEventHandler(ContainerUnModified);
                    m_container.ContainerChangesReverted -= new ContentServicePageableContainer.ContainerEventHandler(ContainerUnModified);
                    m_container.ContainerModified -= new ContentServicePageableContainer.ContainerModificationHandler(ContainerModified);
                    // The panel disposes the container it was given, so the caller must not use it
                    // afterwards.
                    m_container.Dispose();
                    m_container = null;
                }

                m_propertyAdapter = null;
            }
			base.Dispose( disposing );
        }

		//===================================================================================
        // @bsimethod                                               
		//===================================================================================
        private void ContainerModified(ContentServicePageableContainer changeSet, IECPropertyValue propValue)
        {
            // With a connection, Save is enabled only if the repository policy for that connection
            // says updates are supported. Without a connection, Save is simply enabled.
            if (null != changeSet && null != changeSet.Connection)
            {
                PersistenceServicePolicy policy = PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(changeSet.Connection, null);
                m_saveButton.Enabled = policy.Updateable.Supported;
            }
            else
                m_saveButton.Enabled = true;

            // Undo is always offered once anything changed, even when Save stays disabled.
            m_undoButton.Enabled = true;
        }

        /// <summary>
        /// Runs after a commit or revert. It disables both buttons and reloads the grid so it shows
        /// values from the container rather than stale edits.
        /// </summary>
        private void ContainerUnModified(ContentServicePageableContainer container)
        {
            m_saveButton.Enabled = false;
            m_undoButton.Enabled = false;

            if (m_showECPropertyPane)
                ((ECPropertyPane)m_ecPropGrid).RefreshProperties();
            else
            {
                // Cached values are cleared first, so the refresh reads fresh values through the
                // adapter instead of its cache.
                m_propertyAdapter.ClearCachedValues();
                m_ecPropGrid.RefreshAllPropertyGrids();
            }
        }
		
		//===================================================================================
        // @bsimethod                                               
		//===================================================================================
		private void undoButton_Click(object sender, EventArgs e)
		{
            // A successful revert raises ContainerChangesReverted, which resets the buttons and
            // the grid through ContainerUnModified.
            m_container.RevertChanges();
        }

		//===================================================================================
        // @bsimethod                                               
		//===================================================================================
		private void saveButton_Click(object sender, EventArgs e)
		{
            // Commits the container's pending changes through the content service, adding a
            // ManageLockOperation to the operation sequence.
            try
            {
                ContentServiceFactory.GetService().CommitChanges(m_container, null, WriteModifiers.None, null,
                    OperationSequenceHelper.CreateSequence(new ManageLockOperation(false, false, false, true)), null);
            }
            catch (Exception exc)
            {
                // On any failure the edits are first reverted, which resets the buttons and grid.
                // The exception then goes to HandlingPolicy with the LastChance policy and a
                // localized message, so it does not propagate from the click.
                m_container.RevertChanges();
                // gracefully handle the exceptions from underlying DAL (VE) layer
                HandlingPolicy.Apply(LocalizedStrings.MessageUnableToSaveData, exc, HandlingPolicy.Names.LastChance);
            }
        }
	}
}
