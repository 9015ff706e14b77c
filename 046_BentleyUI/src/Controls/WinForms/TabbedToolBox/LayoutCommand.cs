namespace Bentley.UI.Controls.WinForms.TabbedToolBox
{
    /// <summary>
    /// Base class for the commands arranging the controls.
    /// </summary>
    public abstract class LayoutCommand
    {
        /// <summary>
        /// Abstract method used after serialization to
        /// layout the children controls.
        /// </summary>
        /// <param name="controls">Collection of controls.</param>
        /// <param name="clientRectangle">Client rectangle of the toolbar.</param>
        public abstract void DoLayout(System.Windows.Forms.Control.ControlCollection controls, System.Drawing.Rectangle clientRectangle);

        /// <summary>
        /// Abstract method used to calculate the height
        /// of the children controls.
        /// </summary>
        /// <param name="controls">Collection of controls.</param>
        public abstract int FitHeight(System.Windows.Forms.Control.ControlCollection controls);
    } // end of class LayoutCommands

    /// <summary>
    /// Implementation specifically for FlowLayout.
    /// </summary>
    public sealed class FlowLayoutCommand : LayoutCommand
    {
        /// <summary>
        /// constructor for the FlowLayoutCommand class
        /// </summary>
        public FlowLayoutCommand()
        {
        }

        /// <summary>
        /// Implementation specifically for FlowLayoutCommand.
        /// </summary>
        /// <param name="controls">The controls.</param>
        /// <param name="clientRectangle">Client rectangle of the toolbar.</param>
        public override void DoLayout(System.Windows.Forms.Control.ControlCollection controls, System.Drawing.Rectangle clientRectangle)
        {
            // Every item gets the same cell: the widest item plus 6 pixels, by the tallest item.
            // Example: items 40x20 and 52x24 give 58x24 cells.
            int maxHeight = 0;
            int maxWidth = 0;

            //determine the boundaries for the children controls.
            for (int i = 0; i <= controls.Count - 1; ++i)
            {
                System.Windows.Forms.Control control = controls[i];
                System.Drawing.Size controlSize;
                // ILayoutFormatter supplies the intended size. The current Size was overwritten by
                // the previous layout pass, so reading it would keep the cells from shrinking.
                if (control is ILayoutFormatter) 
                    {
                    controlSize = ((ILayoutFormatter)control).LayoutSize;
                    }
                else 
                    {
                    controlSize = control.Size;
                    }
                int width = controlSize.Width + 6;
                int height = controlSize.Height;

                if (width > maxWidth)
                    {
                    maxWidth = width;
                    }

                if (height > maxHeight)
                    {
                    maxHeight = height;
                    }
                }

            //initialize top-left row and column.
            int column = 0;
            int row = 0;

            for (int i = 0; i <= controls.Count - 1; ++i)
            {
                //set the controls to the same map size
                System.Windows.Forms.Control control = controls[i];
                control.Size = new System.Drawing.Size(maxWidth, maxHeight);
                control.Dock = System.Windows.Forms.DockStyle.None;

                // Wrap when the cell's right edge would pass the client width. Example: width 200
                // and 58-pixel cells put three cells on a row (174 pixels); the fourth would end
                // at 232, so it starts a new row.
                if ((control.Width * (column + 1)) > clientRectangle.Width)
                    {
                    //throw the control to a new top.
                    ++row;
                    column = 0;

                    control.Top = row * maxHeight;
                    control.Left = column * maxWidth;
                    }
                else
                {
                    //place the control at the row and column
                    control.Top = row * maxHeight;
                    control.Left = column * maxWidth;
                }
                // The column is advanced after placement, so a wrapped item sits in column 0 and
                // the next item goes to column 1.
                ++column;
            }
        }

        /// <summary>
        /// Implementation specifically for FlowLayoutCommand.
        /// </summary>
        /// <param name="controls">The controls.</param>
        public override int FitHeight(System.Windows.Forms.Control.ControlCollection controls)
        {
            int height = 0;

            //for Flow layout, we calculate the height.
            //in case several tabs are placed on the same row, we must do this. 
            //if no, we could just count the total of bottoms
            //rather than the number of rows.
            for (int i = 0; i <= controls.Count - 1; ++i)
            {
                System.Windows.Forms.Control control = controls[i];
                // The lowest bottom edge is read from the current positions, so this is only right
                // after DoLayout has run.
                height = height > control.Bottom ? height : control.Bottom;
            }

            return height;
        }

    } // end of class FlowLayoutCommand

    /// <summary>
    /// Implementation specifically for ListLayout.
    /// </summary>
    public sealed class ListLayoutCommand : LayoutCommand
    {
        /// <summary>
        /// Constructor for the ListLayout class.
        /// </summary>
        public ListLayoutCommand()
        {
        }

        /// <summary>
        /// Implementation specifically for ListLayout.
        /// </summary>
        /// <param name="controls">The controls.</param>
        /// <param name="clientRectangle">Client rectangle of the toolbar.</param>
        public override void DoLayout(System.Windows.Forms.Control.ControlCollection controls, System.Drawing.Rectangle clientRectangle)
        {
            for (int i = 0; i <= controls.Count - 1; ++i)
            {
                System.Windows.Forms.Control control = controls[i];
                System.Drawing.Size controlSize;
                if (control is ILayoutFormatter) 
                    {
                    controlSize = ((ILayoutFormatter)control).LayoutSize;
                    }
                else
                    {
                    controlSize = control.Size;
                    }

                control.Size = new System.Drawing.Size(controlSize.Width, controlSize.Height);
                control.Dock = System.Windows.Forms.DockStyle.None;
                // Each item sits directly under the previous one, which has already been placed in
                // this same pass.
                control.Top = (i == 0 ? 0 : controls[i - 1].Bottom);
                control.Left = 0;

            }
        }

        /// <summary>
        /// Implementation specifically for ListLayout.
        /// </summary>
        /// <param name="controls">The controls.</param>
        public override int FitHeight(System.Windows.Forms.Control.ControlCollection controls)
        {
            int height = 0;

            //for Listlayout, we count the bottom of the last item. 
            for (int i = 0; i <= controls.Count - 1; ++i)
            {
                System.Windows.Forms.Control control = controls[i];
                System.Drawing.Size controlSize;
                if (control is ILayoutFormatter) 
                    {
                    controlSize = ((ILayoutFormatter)control).LayoutSize;
                    }
                else
                    {
                    controlSize = control.Size;
                    }
                // Layout heights are summed without reading positions, so this is valid before
                // DoLayout has run.
                height += controlSize.Height;
            }

            return height;
        }

    } // end of class ListLayoutCommands
}
