using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.Windowing;
using Bentley.Internal.MicroStation.Interop;
using Bentley.Internal.MicroStation.Elements;
using Bentley.Internal.MicroStation.Collections;
using Bentley.Internal.MicroStation.UI;
using Bentley.UI.Controls.WinForms.GroupPanel;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// ElementSetCreatorPanel
    /// The UI abstraction mechanism with which users define the composition of an element set.
    /// </summary>
    internal sealed partial class ElementSetCreatorPanel : System.Windows.Forms.TableLayoutPanel
    {
        #region Private Types

        unsafe Bentley.ComponentView.ComponentViewContext* m_VisualizationContext;
        #region UI Elements
        NamedGroupControl       m_NamedGroupControl = null;
        LevelControl            m_LevelControl = null;
        ReferenceControl        m_ReferenceControl = null;
        ElementSetControl[]     m_SetControls = null;
        #endregion

        #region Parent Dialog
        InterferenceManagerDialog   m_Dialog;
        #endregion

        #region Colors
        int     m_colorA;
        int     m_colorB;
        int     m_colorBoth;
        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// Draw colored polygons on element set group tab to illustrate the meaning of the color used in the visualization.
        /// </summary>
        /// <param name="panel">The group panel whose header receives the icon</param>
        /// <param name="color">The colored polygon color</param>
        private void AddColorIcon(GroupPanel panel, Color color)
        {
            Graphics g = null;
            PointF[] mesh;

            Size desiredIconSize = Utility.GetPreferredIconSize();

            Bitmap icon = new Bitmap(desiredIconSize.Height, desiredIconSize.Width);
            g = Graphics.FromImage(icon);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;


            // Create shaded version of color
            Color meshColor = Color.FromArgb(color.R >> 1, color.G >> 1, color.B >> 1);

            // The polygon is sized from the smaller icon side so that it fits the bitmap.
            int radius = (desiredIconSize.Height < desiredIconSize.Width) ? desiredIconSize.Height : desiredIconSize.Width;

            // Fill polygon color with bitmap
            mesh = NativeMethods.generateClashPolygon((uint)radius);
            g.FillPolygon(new SolidBrush(color), mesh);
            g.DrawPolygon(new Pen(meshColor, 2.0f), mesh);
            panel.Header.Icon = icon;
            
            g?.Dispose();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the configuration and UI features of the panel to match the status of the active job.
        /// This method should be called each time that the active configuration's job detail status property is changed.
        /// </summary>
        /// <param name="props">The active configuration's job detail</param>
        internal void NotifyActiveJobPropertyChanged(InterferenceJobProperty props)
        {
            this.m_SetControls[0].NotifyActiveJobPropertyChanged(props);
            this.m_SetControls[1].NotifyActiveJobPropertyChanged(props);
        }

        /// <summary>
        /// Updates the configuration and UI features of the panel to match the status of the active job.
        /// This method should be called each time that the active configuration's status is changed.
        /// </summary>
        internal void NotifyActiveJobStatusChanged()
        {
            this.m_SetControls[0].NotifyActiveJobStatusChanged();
            this.m_SetControls[1].NotifyActiveJobStatusChanged();
        }

        /// <summary>
        /// Updates the interference highlight visualization.
        /// </summary>
        /// <param name="showFormWhenBusy">To show a busy form (rather than a busy cursor) while updating</param>
        unsafe internal void UpdateVisualization(bool showFormWhenBusy)
        {
            if (!this.m_Dialog.VisualizeSets)
                NativeMethods.HideVisualization(this.m_VisualizationContext);
            else
            {
                var vis = NativeMethods.GetActiveSession();

                // If no session file loaded; skip
                if (IntPtr.Zero == (IntPtr)vis)
                    return;

                // The context is flagged as updating for the whole clear, traversal and refresh,
                // and the flag is reset afterwards.
                NativeMethods.SetVisualizationUpdating(m_VisualizationContext, true);
                {
                    BusyCursor bc = null;
                    BusyForm bf = null;

                    if (showFormWhenBusy)
                        bf = new BusyForm("WaitDialog_TitleUpdateVisualization", "WaitDialog_LabelUpdateVisualization");
                    else
                        bc = new BusyCursor();

                    NativeMethods.ClearVisualizationContext(m_VisualizationContext);
                    // Aborting is enabled only around the traversal, which can take a long time
                    // across both sets.
                    NativeMethods.mdlSystem_extendedAbortEnable(1);
                    ElementSet.Traverse(m_elementSetTraverseDelegate, this.m_Dialog.GetActiveElementSet(SetEnum.A), this.m_Dialog.GetActiveElementSet(SetEnum.B), (void*)m_VisualizationContext);
                    NativeMethods.mdlSystem_extendedAbortEnable(0);
                    NativeMethods.RefreshVisualization(m_VisualizationContext);
                    NativeMethods.SetVisualizationUpdating(m_VisualizationContext, false);

                    // The busy form or busy cursor is kept alive until the refresh finishes, and
                    // only then disposed.
                    if (null != bf)
                    {
                        GC.KeepAlive(bf);
                        bf.Dispose();
                    }
                    else if (null != bc)
                    {
                        GC.KeepAlive(bc);
                        bc.Dispose();
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Clears the interference highlight visualization.
        /// </summary>
        unsafe internal void ClearVisualization()
        {
            NativeMethods.ClearVisualizationContext(m_VisualizationContext);
            NativeMethods.HideVisualization(m_VisualizationContext);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the dialog object.
        /// </summary>
        /// <returns>The dialog object</returns>
        public InterferenceManagerDialog Dialog
        {
            get { return this.m_Dialog; }
        }
        #endregion

        #region Public Utility Methods
        /// <summary>
        /// Determines if a criteria list may be appended to a given set.
        /// It may be appended if at least one of its criteria is not already in the set.
        /// </summary>
        /// <param name="e">The target (set) of the operation</param>
        /// <param name="s">The list to add</param>
        /// <returns>true if can add</returns>
        public bool CanAddToSet(SetEnum e, CriteriaList s)
        {
            // True as soon as one criterion is not already in the set. An empty list returns
            // false.
            var target = m_Dialog.GetActiveElementSet(e).Criteria;

            foreach (var source in s)
            {
                if (target.Contains(source))
                    continue;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the given criteria to the given set.
        /// </summary>
        /// <param name="e">The target (set) of the operation</param>
        /// <param name="s">The list to add</param>
        public void AddToSet(SetEnum e, CriteriaList s)
        {
            var target = m_Dialog.GetActiveElementSet(e).Criteria;

            foreach (var source in s)
            {
                // Criteria already in the set are skipped, so no duplicate add keyin is sent.
                if (target.Contains(source))
                    continue;

                Utility.SendSynchronizedKeyin(string.Format("CLASHDETECTION SET{0} ADD {1} \"{2}\"", e, NativeMethods.getKeyinName(source), source.Identifier));
            }
        }

        /// <summary>
        /// Removes the given criteria from the given set.
        /// </summary>
        /// <param name="e">The target (set) of the operation</param>
        /// <param name="s">The list to remove</param>
        public void RemoveFromSet(SetEnum e, CriteriaList s)
        {
            // An empty list sends no keyins.
            if (0 >= s.Count)
                return;

            foreach (var target in s)
                Utility.SendSynchronizedKeyin(string.Format("CLASHDETECTION SET{0} REMOVE {1} \"{2}\"", e, NativeMethods.getKeyinName(target), target.Identifier));
        }

        /// <summary>
        /// Panel options enumeration.
        /// Indicates which panels to refresh.
        /// </summary>
        [FlagsAttribute]
        public enum Box
        {
            None            = 0,
            Levels          = 1,
            References      = 2,
            NamedGroups     = 4,
            SetA            = 8,
            SetB            = 16,
            /// <summary>
            /// ElementSets is SetA plus SetB (8 + 16 = 24).
            /// </summary>
            ElementSets     = 24,
            /// <summary>
            /// SourceCriteria combines Levels, References and NamedGroups (1 + 2 + 4 = 7).
            /// </summary>
            SourceCriteria  = 7,
            All             = 255
        }

        /// <summary>
        /// Updates the panels (or boxes) referenced by the given Box enumeration.
        /// </summary>
        /// <param name="flags">The panels to update/refresh</param>
        public void UpdateBox(Box flags)
        {
            if (Box.Levels == (flags & Box.Levels))
                this.m_LevelControl.Update();

            if (Box.References == (flags & Box.References))
                this.m_ReferenceControl.Update();

            if (Box.NamedGroups == (flags & Box.NamedGroups))
                this.m_NamedGroupControl.Update();

            // The set control array is indexed by the numeric value of SetEnum.
            if (Box.SetA == (flags & Box.SetA))
                this.m_SetControls[System.Convert.ToUInt16(SetEnum.A)].UpdateIcons();

            if (Box.SetB == (flags & Box.SetB))
                this.m_SetControls[System.Convert.ToUInt16(SetEnum.B)].UpdateIcons();
        }

        /// <summary>
        /// Disposes of the panel and its dependencies.
        /// </summary>
        /// <param name="disposing">true to dispose; false if otherwise</param>
        protected override sealed void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Managed resources are released before the base dispose, and the base runs
                    // even if that release throws.
                    ReleaseManagedResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    // The finaliser path releases only unmanaged resources, and the base runs even
                    // if that release throws.
                    ReleaseUnmanagedResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        #endregion
    }
}
