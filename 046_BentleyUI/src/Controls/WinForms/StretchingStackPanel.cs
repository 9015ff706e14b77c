using System;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms
{
    /*******************************************************************
     * StackPanel is a panel that supports arranging its child elements
     * in a single line either horizontally (default) or vertically.
     * 
     * Control sizes are not respected. Controls are sized to occupy
     * the maximum available space in the StackDirection and the
     * StackPanel's dimension in the other direction.
     * 
     * The currenly implemented layout uses the preferred width 
     * of controls and does not wrap.
     * 
     * Distribution of space among child controls could easily 
     * be improved on or changed without touching too much code.
     * *****************************************************************/

    /// <summary>
    /// Stacking panel that auto stretches its children
    /// </summary>
    public class StretchingStackPanel : Panel
    {

        /// <summary>
        /// Layout engine for <b>StretchingStackPanel</b>
        /// </summary>
        protected class StretchingStackPanelLayoutEngine : LayoutEngine
        {
            /// <summary>
            /// One engine is shared by every panel. It holds no per-panel state, and every value
            /// comes from the container passed to Layout.
            /// </summary>
            private static StretchingStackPanelLayoutEngine s_instance;

            /// <summary>
            /// Gets the instance.
            /// </summary>
            /// <value>The instance.</value>
            public static StretchingStackPanelLayoutEngine Instance
            {
                get
                {
                    if (s_instance == null)
                    {
                        s_instance = new StretchingStackPanelLayoutEngine();
                    }
                    return s_instance;
                }
            }

            /// <summary>
            /// When overridden in a derived class, positions and sizes the child elements of the specified container.
            /// </summary>
            /// <param name="container">The container whose child elements should be positioned and sized.</param>
            /// <param name="layoutEventArgs">The <see cref="T:System.Windows.Forms.LayoutEventArgs"></see> that contains information about the control to perform layout on.</param>
            /// <returns>
            /// true if the container's parent should perform layout; otherwise, false.
            /// </returns>
            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                StretchingStackPanel stackPanel = container as StretchingStackPanel;
                if (stackPanel == null)
                {
                    // The engine reads StackDirection, so it only works for this panel type.
                    throw new NotSupportedException("StackPanelLayoutEngine requires container to be of type StackPanel.");
                }
                switch (stackPanel.StackDirection)
                {
                    case StackDirection.LeftToRight:
                        DoHorizontalLayout(stackPanel);
                        break;
                    case StackDirection.TopToBottom:
                        DoVerticalLayout(stackPanel);
                        break;
                    default:
                        throw new NotSupportedException("Unknown StackDirection.");
                }
                // Returning true asks the parent to lay itself out again as well.
                return true;
            }


            private void DoHorizontalLayout(StretchingStackPanel stackPanel)
            {

                //work out bounding box
                //basic callculations and initialization
                int currTop = stackPanel.Padding.Top;
                // Width and height of the area inside the padding.
                int Width = stackPanel.Width - stackPanel.Padding.Horizontal;
                int Height = stackPanel.Height - stackPanel.Padding.Vertical;

                int currLeft = stackPanel.Padding.Left;

                //lay out the controls
                for (int i = 0; i < stackPanel.Controls.Count; i++)
                {
                    Control child = stackPanel.Controls[i];

                    // The child's width follows its preferred width, and its height is stretched
                    // to the full inner height.
                    int childWidth = child.PreferredSize.Width;

                    //make sure the distribution does not exceed the available space.
                    if (currLeft + childWidth + child.Margin.Horizontal > Width)
                    {
                        childWidth = Width - currLeft - child.Margin.Horizontal;
                    }

                    Size bounds = new Size(childWidth, Height);

                    //there is an oportunity for size optimization here to not resize
                    //the children but just move them if they don't fit, but this was
                    //of little practical importance, but significantly simplified the
                    //code by not having to keep track of which items need resizing an
                    //so is implemented this way for now
                    FixSize(ref bounds, child);
                    stackPanel.Controls[i].Bounds = new Rectangle(currLeft + child.Margin.Left,
                        currTop + child.Margin.Top,
                        bounds.Width, bounds.Height);

                    // Advance by the width after FixSize, so a child enlarged by its MinimumSize
                    // pushes later children right.
                    currLeft += bounds.Width + child.Margin.Horizontal;
                }
            }

            private void DoVerticalLayout(StretchingStackPanel stackPanel)
            {
                //bounding box
                //basic callculations and initialization
                int currleft = stackPanel.Padding.Left;
                int Height = stackPanel.Height - stackPanel.Padding.Vertical;
                int Width = stackPanel.Width - stackPanel.Padding.Horizontal;

                int currtop = stackPanel.Padding.Top;

                //lay out the controls
                for (int i = 0; i < stackPanel.Controls.Count; i++)
                {
                    Control child = stackPanel.Controls[i];
                    // The child's height follows its preferred height, and its width is stretched
                    // across the inner width less its margins.
                    int childHeight = child.PreferredSize.Height;
                    //make sure the distribution does not exceed the available space.
                    if (currtop + childHeight + child.Margin.Vertical > Height)
                    {
                        childHeight = Height - currtop - child.Margin.Vertical;
                    }

                    Size bounds = new Size(Width - child.Margin.Horizontal, childHeight);

                    //there is an oportunity for size optimization here to not resize
                    //the children but just move them if they don't fit, but this was
                    //of little practical importance, but significantly simplified the
                    //code by not having to keep track of which items need resizing an
                    //so is implemented this way for now
                    FixSize(ref bounds, child);
                    stackPanel.Controls[i].Bounds = new Rectangle(
                        currleft + child.Margin.Left, currtop + child.Margin.Top,
                        bounds.Width, bounds.Height);

                    // Advance by the height after FixSize, so a child enlarged by its MinimumSize
                    // pushes later children down.
                    currtop += bounds.Height + child.Margin.Vertical;
                }
            }

            /// <summary>
            /// A zero in MinimumSize or MaximumSize means no limit. The minimum is checked first,
            /// and the maximum is applied only when the minimum did not raise the size.
            /// </summary>
            private void FixSize(ref Size proposedSize, Control control)
            {
                //fix width
                if (control.MinimumSize.Width > 0 && proposedSize.Width < control.MinimumSize.Width)
                {
                    proposedSize.Width = control.MinimumSize.Width;
                }
                else
                    if (control.MaximumSize.Width > 0)
                    {
                        if (proposedSize.Width > control.MaximumSize.Width)
                        {
                            proposedSize.Width = control.MaximumSize.Width;
                        }
                    }
                //fix height

                if (control.MinimumSize.Height > 0 && proposedSize.Height < control.MinimumSize.Height)
                {
                    proposedSize.Height = control.MinimumSize.Height;
                }
                else
                    if (control.MaximumSize.Height > 0)
                    {
                        if (proposedSize.Height > control.MaximumSize.Height)
                        {
                            proposedSize.Height = control.MaximumSize.Height;
                        }
                    }
            }
        }

        private StackDirection m_stackDirection;
        private StretchingStackPanelLayoutEngine m_layoutEngine;
        /// <summary>
        /// <p>
        /// Get or sets StackDirection for the StackPanel.
        /// </p>
        /// </summary>
        public StackDirection StackDirection
        {
            get
            {
                return m_stackDirection;
            }

            set
            {
                // Setting the same direction again skips a layout pass.
                if (value == m_stackDirection)
                {
                    return;
                }
                m_stackDirection = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// Retrieves the value of the AutoLayout property which
        /// winforms.Control uses to determine if the LayoutEngine should
        /// be used
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                // Returning the custom engine makes WinForms route this panel's layout through it
                // rather than through Panel's default engine.
                return m_layoutEngine;
            }
        }

        /// <summary>
        /// <p>
        /// Creates an instance of type <b>StackPanel</b> with the specified StackDirection.
        /// </p>
        /// </summary>
        /// <param name="stackDirection">the stack direction to use for the new StackPanel</param>
        public StretchingStackPanel(StackDirection stackDirection)
        {
            m_stackDirection = stackDirection;
            m_layoutEngine = StretchingStackPanelLayoutEngine.Instance;
        }

        /// <summary>
        /// <p>
        /// Creates an instance of type <b>StackPanel</b> with an initial
        /// StackDirection of LeftToRight
        /// </p>
        /// </summary>
        public StretchingStackPanel() :
            this(StackDirection.LeftToRight)
        {
        }
    }
}
