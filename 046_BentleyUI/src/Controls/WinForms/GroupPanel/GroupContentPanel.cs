using System;
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms.GroupPanel
    {
    /// <summary>
    /// The main content panel used by the <see cref="GroupPanel"/> control. Clients should not need to
    /// create their own instances of the GroupContentPanel class, but a read-only reference to the
    /// content panel is exposed by the  <see cref="GroupPanel.Content"/> property.
    /// </summary>
    public class GroupContentPanel : Panel
        {
        /// <summary>
        /// Set by the constructor and again on each parent change. It becomes null when the parent
        /// is not a GroupPanel, after which Renderer and DisplayState throw.
        /// </summary>
        GroupPanel m_parentGroupPanel;
        bool m_recolorChildren;

        #region Public APIs

        /// <summary>
        /// The <see cref="GroupPanel"/> of which this GroupContentPanel is part.
        /// </summary>
        public GroupPanel ParentGroupPanel
            {
            get { return m_parentGroupPanel; }
            }

        /// <summary>
        /// Whether child controls which are children of this panel should get their background color
        /// continuously adjusted to match the rendering backcolors.
        /// </summary>
        public virtual bool RecolorChildren
            {
            get { return m_recolorChildren; }
            set
                {
                if (value == m_recolorChildren)
                    return;

                m_recolorChildren = value;
                // Only switching on recolors existing children. Switching off leaves their current
                // BackColor.
                if (m_recolorChildren)
                    {
                    foreach (Control childControl in Controls)
                        {
                        childControl.BackColor = Renderer.GetContentPanelFillColor (ParentGroupPanel);
                        }
                    }
                }
            }
        /// <summary>
        /// <see cref="IGroupPanelRenderer"/> that does the background rendering for this panel.
        /// </summary>
        public IGroupPanelRenderer Renderer
            {
            get
                {
                if (null == m_parentGroupPanel)
                    throw new System.InvalidOperationException ("Cannot get Renderer when ParentGroupPanel is null.");

                return m_parentGroupPanel.Renderer;
                }
            }
        /// <summary>
        /// The <see cref="GroupDisplayState"/> indicating whether and how the container <see cref="GroupPanel"/>
        /// is displaying its content.
        /// </summary>
        public GroupDisplayState DisplayState
            {
            get
                {
                if (null == m_parentGroupPanel)
                    throw new System.InvalidOperationException ("Cannot get DisplayState when ParentGroupPanel is null.");

                return m_parentGroupPanel.DisplayState;
                }
            }

        #endregion // Public APIs

        #region Public overridables

        /// <summary>
        /// This adjustment of the <see cref="Control.MinimumSize"/> is what causes child content controls to be
        /// seen as clipped when the container <see cref="GroupPanel"/> is collapsed.
        /// </summary>
        public override Size MinimumSize
            {
            get
                {
                // Recomputed on every read, so the result follows the renderer and may differ from
                // the value last set.
                return ControlUtilities.UnionSizes (base.MinimumSize, Renderer.ComputeMinimumContentPanelSize (this));
                }
            set
                {
                base.MinimumSize = value;
                }
            }
        /// <summary>
        /// This adjustment of the <see cref="Control.MaximumSize"/> is what causes child content controls to be
        /// seen as clipped when the container <see cref="GroupPanel"/> is collapsed.
        /// </summary>
        public override Size MaximumSize
            {
            get
                {
                // A zero component means no limit and is kept. A non-zero limit is raised to the
                // renderer minimum, so stored 100x0 with a minimum of 150x40 gives 150x0.
                Size hardMax = base.MaximumSize;
                Size softMax = Renderer.ComputeMinimumContentPanelSize (this);
                if (hardMax.Width != 0 && hardMax.Width < softMax.Width)
                    hardMax.Width = softMax.Width;
                if (hardMax.Height != 0 && hardMax.Height < softMax.Height)
                    hardMax.Height = softMax.Height;
                return hardMax;
                }
            set
                {
                base.MaximumSize = value;
                }
            }

        #endregion // Public overridables

        #region Protected overrides

        /// <summary>
        /// Overrides call base first
        /// </summary>
        protected override void OnParentChanged (System.EventArgs e)
            {
            base.OnParentChanged (e);
            // Runs after base so later renderer lookups follow the new parent.
            m_parentGroupPanel = this.Parent as GroupPanel;
            }
        /// <summary>
        /// Overrides call base first
        /// </summary>
        protected override void OnControlAdded (ControlEventArgs args)
            {
            base.OnControlAdded (args);

            // Children added later also get the fill color.
            if (RecolorChildren)
                args.Control.BackColor = Renderer.GetContentPanelFillColor (ParentGroupPanel);
            }
        /// <summary>
        /// Overrides call base first
        /// </summary>
        protected override void OnSystemColorsChanged (EventArgs args)
            {
            base.OnSystemColorsChanged (args);

            // The fill color is reapplied after a system color change so existing children follow
            // it.
            if (RecolorChildren)
                {
                foreach (Control childControl in Controls)
                    {
                    childControl.BackColor = Renderer.GetContentPanelFillColor (ParentGroupPanel);
                    }
                }
            }
        /// <summary>
        /// Overrides call base first
        /// </summary>
        protected override void OnPaintBackground (PaintEventArgs args)
            {
            base.OnPaintBackground (args);
            // The renderer paints in every state except Closed. Otherwise only the
            // base background is drawn.
            if (GroupDisplayState.Closed != DisplayState)
                {
                Renderer.PaintContentBackground (this, args);
                }
            }
        /// <summary>
        /// Overrides call base first
        /// </summary>
        protected override void OnPaint (PaintEventArgs args)
            {
            base.OnPaint (args);
            if (GroupDisplayState.Closed != DisplayState)
                {
                Renderer.PaintContentForeground (this, args);
                }
            }

        #endregion // Protected overrides

        #region ctor

        /// <summary>
        /// Initializes a content panel belonging to the given <see cref="GroupPanel"/>.
        /// </summary>
        public GroupContentPanel (GroupPanel parentGroupPanel)
            {
            // All painting goes through buffered OnPaint and OnPaintBackground, and every resize
            // repaints.
            this.SetStyle
                (
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer
                , true
                );
            // The panel takes no focus and has no transparent back color.
            this.SetStyle (ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, false);

            m_parentGroupPanel = parentGroupPanel; // OnParentChanged is not guaranteed to be called before control gets added.
            m_recolorChildren = true;

            this.SuspendLayout ();
            // Renderer reads m_parentGroupPanel, so this must follow the assignment above. A null
            // parentGroupPanel throws here.
            this.Padding = Renderer.ComputeContentPadding (this);
            this.Text = "GroupContentPanel";
            this.ResumeLayout (false);
            }

        #endregion // ctor
        }
    }
