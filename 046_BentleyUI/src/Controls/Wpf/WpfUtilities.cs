using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// Class with helpers to make a few things easier in WPF
    /// </summary>
    public static class WpfUtilities
        {
        /// <summary>
        /// Get parent object for child element. This method works with all control types.
        /// </summary>
        /// <param name="child">Child element</param>
        /// <returns>Parent object for child object. Null if none exists.</returns>
        private static DependencyObject GetParentObject (DependencyObject child)
            {
            // Tries the content-element parent first, then the logical Parent, and then the visual
            // parent.
            if (null == child)
                {
                return null;
                }

            // ContentElements are not Visuals, so this branch always returns before reaching
            // VisualTreeHelper, which accepts only Visual or Visual3D.
            ContentElement ce = child as ContentElement;
            if (null != ce)
                {
                DependencyObject parent = ContentOperations.GetParent(ce);
                if (null != parent)
                    {
                    return parent;
                    }

                FrameworkContentElement fce = ce as FrameworkContentElement;
                return null != fce ? fce.Parent : null;
                }

            // For a FrameworkElement the logical parent wins. Elements without one, such as parts
            // created from a template, fall through to the visual parent.
            FrameworkElement fe = child as FrameworkElement;
            if (null != fe)
                {
                DependencyObject parent = fe.Parent;
                if (null != parent)
                    {
                    return parent;
                    }
                }

            // if it's not a ContentElement, it'll be a Visual2D or Visual3D -- nothing else is possible.
            return VisualTreeHelper.GetParent(child);
            }


        /// <summary>
        /// Find a visual (not logical) child of a class
        /// </summary>
        /// <typeparam name="T">Type of child element to locate</typeparam>
        /// <param name="parent">DependencyObject to search for the child in</param>
        /// <param name="name">Name of the child element to search for</param>
        /// <returns>The child of the given type and name, if found.  Possibly null.</returns>
        public static T FindVisualChildByName<T> (DependencyObject parent, string name) where T : DependencyObject
            {
            // The search is depth-first and pre-order, and the first child with a matching name
            // ends it. If that child is not a T, the result is null and no further children are
            // searched.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // NameProperty is read through GetValue so that children which are not
                // FrameworkElements simply yield a null name.
                string childName = child.GetValue(FrameworkElement.NameProperty) as string;

                if (childName == name)
                    {
                    return child as T;
                    }
                else
                    {
                    T result = FindVisualChildByName<T>(child, name);
                    if (result != null)
                        {
                        return result;
                        }
                    }
                }

            return null;
            }

        /// <summary>
        /// Look for an ancestor of the given element which is an object of a given type T.
        /// </summary>
        /// <typeparam name="T">Type of object to look for (and walk up until we see it or reach the top)</typeparam>
        /// <param name="child">The object to start the search with</param>
        /// <returns>
        /// The parent context object of the proper type if such exists; otherwise struggle on nulls.
        /// </returns>
        public static T FindFirstParentOfType<T> (DependencyObject child)
                where T : DependencyObject
            {
            // Starts from the parent, so the child itself is never returned. Each call climbs one
            // level, and reaching the root gives null.
            DependencyObject parent = GetParentObject(child);

            if (null == parent)
                {
                return null;
                }

            T parentAsT = parent as T;
            if (null != parentAsT)
                {
                return parentAsT;
                }
            else
                {
                return FindFirstParentOfType<T>(parent);
                }
            }

        /// <summary>
        /// Applies uniform cell margins to a Grid-based panel
        /// </summary>
        /// <param name="grid">Grid (or UniformGrid) to apply margins to</param>
        /// <param name="margin">Margin to apply</param>
        /// <remarks>
        /// This will allow cells within grid-based panels to have appropriate
        /// margin on their edge sides (i.e. the entire grid gets the right/left/top/bottom)
        /// as well as on their interior sides (i.e. top of a row with an edge on the top has
        /// theoretically no margin, so it gets half of the margin value).  Thus, cell margins can
        /// be uniformly applied without having to hand-specify them at nest time.
        /// </remarks>
        public static void ApplyUniformCellMargin (Grid grid, double margin)
            {
            // Outer edges get the full margin and interior sides get half, so two adjacent cells
            // add up to the full margin. For example, margin 8 gives 8 on the outer edges and 4 +
            // 4 = 8 between cells.
            WpfUtilities.ApplyUniformCellMargin(grid, new Thickness(margin), margin / 2);
            }

        private static void ApplyUniformCellMargin (Panel gridBase, Thickness edgeMargin, double interiorMargin)
            {
            // gridBase is expected to be a Grid or a UniformGrid, since the column and row counts
            // are read from one or the other.
            Grid grid = gridBase as Grid;
            UniformGrid uniGrid = gridBase as UniformGrid;
            bool isRegularGrid = null != grid;
            int cols = isRegularGrid ? grid.ColumnDefinitions.Count : uniGrid.Columns;
            int rows = isRegularGrid ? grid.RowDefinitions.Count : uniGrid.Rows;
            if (!isRegularGrid && 0 == cols)
                {
                // A Columns value of zero lets the UniformGrid work out its column count from its children.
                int count = gridBase.Children.Count;
                cols = Math.Max(1, 0 < rows ? (count + rows - 1) / rows : (int)Math.Ceiling(Math.Sqrt(count)));
                }

            for (int i = 0; i < gridBase.Children.Count; i++)
                {
                UIElement uiChild = gridBase.Children[i];
                FrameworkElement child = uiChild as FrameworkElement;

                if (null != child)
                    {
                    // UniformGrid places children in row-major order, so the index alone gives the
                    // cell. For example, with 3 columns, child 4 sits at column 1, row 1.
                    int col = isRegularGrid ? Grid.GetColumn(uiChild) : i % cols;
                    int colSpan = isRegularGrid ? Grid.GetColumnSpan(uiChild) : 1;
                    int row = isRegularGrid ? Grid.GetRow(uiChild) : i / cols;
                    int rowSpan = isRegularGrid ? Grid.GetRowSpan(uiChild) : 1;

                    bool onLeft = 0 == col;
                    bool onTop = 0 == row;
                    // A span that reaches the last column or row counts as being on that edge.
                    bool onRight = cols == col + colSpan;
                    bool onBottom = rows == row + rowSpan;

                    Thickness newMargin =
                    new Thickness(
                            onLeft ? edgeMargin.Left : interiorMargin,
                            onTop ? edgeMargin.Top : interiorMargin,
                            onRight ? edgeMargin.Right : interiorMargin,
                            onBottom ? edgeMargin.Bottom : interiorMargin);

                    // A nested grid gets zero margin and passes its own cell margin down as the
                    // edge margin for its children. This keeps its outer cells from adding a
                    // second layer of spacing.
                    if (!(uiChild is Grid) && !(uiChild is UniformGrid))
                        {
                        child.Margin = newMargin;
                        }
                    else
                        {
                        child.Margin = new Thickness(0);
                        ApplyUniformCellMargin(uiChild as Panel, newMargin, interiorMargin);
                        }
                    }
                }
            }
        }
    }
