/*
 * Shows one located property value of a set of instances in an ECPropertyPane hosted in a small
 * dialog with OK and Cancel buttons. The constructor first builds the controls and then fills the
 * pane: the heavyweight instances are wrapped in an in-memory content model, observed through a
 * grid observer, and each row's lightweight instance is given to the pane as its own instance
 * list. ValidContext tells the caller whether the pane ended up with any group panels to show. The
 * observer is owned by the form; it is released when no panels were produced, or in Dispose, which
 * the form triggers itself once it has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms.GroupPanel;


namespace Bentley.EC.Controls
{
    /// <summary>
    /// Displays ECPropertyValue
    /// Used with holding alt key to edit properties
    /// </summary>
    [DialogInformation(OpenKeyin = "NEEDSWORK_OPENKEYIN", CloseKeyin = "",
    EnglishTitle = "EC Edit Property Value", FeatureTrackingId = "b888d758-3aa8-11e4-98cf-6894231a2840", SourceFile = "$Source: ecservices/controls/content/EditPropertyValueForm.cs $")]
    internal class EditPropertyValueForm : Form
    {

        #region Private members
        /// <summary>
        /// Set to true only after PopulatePropertyPane finds at least one group panel.
        /// </summary>
        private bool m_validContext = false;//model observer gets set after initialization.
        /// <summary>
        /// Owned by this form; null when no panels were produced or after Dispose.
        /// </summary>
        private ContentModelObserver m_observer = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button m_buttonCancel;
        private System.Windows.Forms.Button m_buttonOk;
        private Bentley.ECObjects.UI.ECPropertyPane m_propertyPane;

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EditPropertyValueForm"/> class.
        /// </summary>
        /// <param name="propertyValues">Property Values to Edit</param>
        /// <param name="session">Active ECSession</param>
        /// <param name="filedDisplayInfo">Field display info for located property value</param>
        /// <param name="heavyweightInstances">An array of Heavyweight instances with located properties</param>
        public EditPropertyValueForm(IECPropertyValue[] propertyValues, ECSession session, FieldDisplayInfo filedDisplayInfo, IECInstance[] heavyweightInstances)
        {
            // An empty value array is rejected before any control is created.
            if (0 == propertyValues.Length)
                throw ThrowingPolicy.Apply(new ArgumentNullException("property"));

            // Must run before PopulatePropertyPane, because m_propertyPane is created here.
            InitializeComponent();
            PopulatePropertyPane(propertyValues, session, filedDisplayInfo, heavyweightInstances);

            DialogInformation.FeatureTrackOpen(this);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="T:System.Windows.Forms.Form" /> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The observer is set to null after disposal, so a second Dispose call, such as
                // the one from OnFormClosed followed by a caller's own disposal, skips it.
                if (m_observer != null)
                    m_observer.Dispose();
                m_observer = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.FormClosed" /> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Forms.FormClosedEventArgs" /> that contains the event data.</param>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // The form disposes itself as soon as it closes; a caller may still read ValidContext,
            // which is a plain field.
            this.Dispose();
        }
        #endregion

        #region Public accessors
        /// <summary>
        /// Gets a value indicating whether if [valid context].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [valid context]; otherwise, <c>false</c>.
        /// </value>
        public bool ValidContext
        {
            get { return m_validContext; }
        }

        /// <summary>
        /// Shows the close.
        /// </summary>
        public void ShowClose()
        {
            // Leaves only the Cancel button, relabelled, so closing always returns
            // DialogResult.Cancel.
            m_buttonOk.Visible = false;
            m_buttonCancel.Text = "Close";
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Populates the property pane.
        /// </summary>
        /// <param name="ecPropValues">Property values to edit</param>
        /// <param name="session">Active ECSession</param>
        /// <param name="filedDisplayInfo">The filed display info.</param>
        /// <param name="heavyweightInstances">Heavyweight instances to initialize the model observer</param>
        private void PopulatePropertyPane(IECPropertyValue[] ecPropValues, ECSession session, FieldDisplayInfo filedDisplayInfo, IECInstance[] heavyweightInstances)
        {
            // A null heavyweightInstances array also fails below, when the List constructor throws
            // ArgumentNullException.
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            // The content group carries only the single field to display, so the pane shows just
            // that property for each instance.
            ContentGroup group = new ContentGroup();
            group.Name = @"ECgrid";
            group.DisplayType = @"FlexibleList";
            group.FieldDisplayInfos = new List<FieldDisplayInfo>();
            group.FieldDisplayInfos.Add(filedDisplayInfo);
            List<IECInstance> heavyweightList = new List<IECInstance>(heavyweightInstances);

            // The row count passed is the number of heavyweight instances, so each instance
            // becomes one row of the model.
            InMemoryContentModelAdapter contentModelAdapter = new InMemoryContentModelAdapter(group,
                                                                                              session,
                                                                                              heavyweightList.Count,
                                                                                              heavyweightList);
            
            // The grid control only serves the observer and is not added to the form's controls
            // here.
            m_observer = ContentModelObserverGrid.Observe(contentModelAdapter, new ECGridControl());

            ECInstanceListSet instanceListSet = new ECInstanceListSet();

            // Each row gets its own instance list; three instances give three lists holding one
            // lightweight instance each.
            for (int i = 0; i < heavyweightList.Count; i++)
            {
                ECInstanceList instanceList = new ECInstanceList();
                instanceList.Add(m_observer.GetLightweightInstanceFromRowIndex(i));
                instanceListSet.Add(instanceList);
            }
            m_propertyPane.SetInstanceListSet(instanceListSet);

            // Without any group panel there is nothing to edit, so the observer is released at
            // once and the context is marked invalid.
            if (m_propertyPane.GroupPanels.Count<1)
            {
                m_observer.Dispose();
                m_observer = null;
                m_validContext = false;
                return;            
            }

            foreach (var panel in m_propertyPane.GroupPanels)
            {
                // Panels are opened without headers, so only the property rows are visible.
                panel.DisplayState = GroupDisplayState.OpenNoHeader;
            }

            m_validContext = true;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPropertyValueForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_propertyPane = new Bentley.ECObjects.UI.ECPropertyPane(null, null, null, string.Empty, true, true, true, string.Empty, 1000);
            this.m_buttonOk = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_propertyPane, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_propertyPane
            // 
            resources.ApplyResources(this.m_propertyPane, "m_propertyPane");
            this.m_propertyPane.IgnoreShowNullsCustomAttribute = true;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.m_buttonOk, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_buttonCancel, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // m_buttonOk
            // 
            resources.ApplyResources(this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.UseVisualStyleBackColor = true;
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            // 
            // EditPropertyValueForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditPropertyValueForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
  
    }

}
