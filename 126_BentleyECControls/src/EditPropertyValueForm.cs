/*
 * Builds a form that shows an editable property pane for a set of instances. The constructor
 * rejects an empty value array, runs the designer setup and then fills the pane. That step wraps
 * the heavyweight instances in an in-memory content model observed by a grid, takes one
 * lightweight instance per grid row and hands them to the pane. If the pane ends up with no group
 * panels, the observer is released and ValidContext stays false. Closing the form disposes it,
 * which also disposes the observer.
 */
namespace Bentley.EC.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Bentley.ECObjects.UI;
    using Bentley.ECSystem.Session;
    using Bentley.EC.Presentation.View;
	using Bentley.ECObjects.Instance;
    using Bentley.Exceptions;

    internal class EditPropertyValueForm : Form
    {
        /// <summary>
        /// Stays false unless PopulatePropertyPane reaches its end with at least one group panel,
        /// so callers should check ValidContext after construction and before showing the form.
        /// </summary>
        private bool m_validContext;
        private ECPropertyPane m_propertyPane;
        /// <summary>
        /// Set in PopulatePropertyPane and disposed either there, when the pane gets no groups, or
        /// in Dispose.
        /// </summary>
        private ContentModelObserver m_observer;
 
 
        private System.ComponentModel.IContainer components;

        public EditPropertyValueForm(IECPropertyValue[] propertyValues, ECSession session, FieldDisplayInfo filedDisplayInfo, IECInstance[] heavyweightInstances)
        {
            
            // An empty array is rejected before any controls are created.
            if (propertyValues.Length == 0)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("property"));
            }

            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            this.PopulatePropertyPane(propertyValues, session, filedDisplayInfo, heavyweightInstances);
            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // The observer is nulled after disposal, so a second Dispose call does not dispose
                // it again.
                if (null != m_observer)
                    m_observer.Dispose();
                m_observer = null;

                if (null != components)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            // Closing the form disposes it, so the same instance cannot be shown again; read
            // ValidContext before closing.
            this.Dispose();
        }

        /// <summary>
        /// Whether the form is in a valid state.
        /// </summary>
        public bool ValidContext
        {
            get { return this.m_validContext; }
        }

        #region Methods
        /// <summary>
        /// Populates the property pane.
        /// </summary>
        private void PopulatePropertyPane(IECPropertyValue[] ecPropValues, ECSession session, FieldDisplayInfo filedDisplayInfo, IECInstance[] heavyweightInstances)
        {
            if (null == session)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }

            // create an ECGrid content model
            ContentGroup contentGroup = new ContentGroup();
            contentGroup.Name = "ECgrid";
            contentGroup.DisplayType = "FlexibleList";
            contentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();
            contentGroup.FieldDisplayInfos.Add(filedDisplayInfo);

            // The content model receives the list's Count as its row count, and the loop below
            // relies on that to address each row by index.
            List<IECInstance> heavyweightInstanceList = new List<IECInstance>(heavyweightInstances);
            InMemoryContentModelAdapter contentModel = new InMemoryContentModelAdapter(contentGroup, session, heavyweightInstanceList.Count, heavyweightInstanceList);

            // observe grid
            m_observer = ContentModelObserverGrid.Observe(contentModel, new ECGridControl());

            // obtain the instance list set from the content model
            // (each row in the grid maps to one list set in this list) 
            ECInstanceListSet ecInstances = new ECInstanceListSet();
            // For example, three heavyweight instances give rows 0 to 2, and the loop builds a set
            // of three one-element lists from them.
            for (int i = 0; i < heavyweightInstanceList.Count; ++i)
            {
                ECInstanceList instanceList = new ECInstanceList();
                instanceList.Add(m_observer.GetLightweightInstanceFromRowIndex(i));
                ecInstances.Add(instanceList);
            }
            
            // The pane is built with no instances, filters or menus; its instances are supplied
            // afterwards by SetInstanceListSet.
            m_propertyPane = new ECPropertyPane((ECInstanceListSet)null, (ECFilterList)null, (ECMenuProviderList)null, 
                String.Empty, true, true, true, string.Empty, 1000);
            m_propertyPane.IgnoreShowNullsCustomAttribute = true;

            new ECMultiInstancePropertyAdapter(ecInstances, (ECFilterList)null, 
                (ECMenuProviderList)null, "TestDialog" , null);

            m_propertyPane.SetInstanceListSet(ecInstances);
            
            // No group panels means the pane has nothing to show, so the pane is not added to the
            // form and the form stays empty.
            if (m_propertyPane.GroupPanels.Count < 1)
            {
                this.m_observer.Dispose();
                this.m_observer = null;
                this.m_validContext = false;
                return; // cannot create a utilizable ECPropertyPane from a slow grid property collection; return with invalid context
            }
    
            // expand all groups by default
            foreach (Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanel in this.m_propertyPane.GroupPanels)
                groupPanel.DisplayState = Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Expanded;

            // add the property pane to this form
            this.m_propertyPane.Dock = DockStyle.Fill;
            this.m_propertyPane.Visible = true;
            // The pane is added to the form only on this successful path, right before the context
            // is marked valid.
            Controls.Add(this.m_propertyPane);
            this.m_validContext = true;
        }

        #endregion  // Methods

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPropertyValueForm));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditPropertyValueForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.ResumeLayout(false);

        }

        #endregion

    }
}
