namespace Bentley.UI.Controls.WinForms
{
    #region Class Imports

    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Control Utilities Class
    /// </summary>
    public static class ControlUtilities
    {
        /// <summary>
        /// Null keeps the existing dimension. For example, (100,50) with width 80 and height null
        /// gives (80,50).
        /// </summary>
        public static Size MutateSize(Size sz, int? width, int? height)
        {
            return new Size(width != null ? width.GetValueOrDefault() : sz.Width,
                            height != null ? height.GetValueOrDefault() : sz.Height);
        }

        /// <summary>
        /// Sets the target's <paramref name="c"/> minimum, maximum, and current size to |width|. The height is unchanged.
        /// </summary>
        /// <remarks>Sometimes a control doesn't lay itself out correctly if it is set after the initial control initialization. This method can be used to forcibly set the control sizes.</remarks>
        /// <param name="c">The control to modified</param>
        /// <param name="width">The new width</param>
        public static void SetFixedWidth(System.Windows.Forms.Control c, int width)
        {
            // Size is set last, after both bounds already carry the new width.
            c.MinimumSize = MutateSize(c.MinimumSize, width, null);
            c.MaximumSize = MutateSize(c.MaximumSize, width, null);
            c.Size = MutateSize(c.Size, width, null);
        }

        /// <summary>
        /// Sets the target's <paramref name="c"/> minimum, maximum, and current size to |height|. The width is unchanged.
        /// </summary>
        /// <remarks>Sometimes a control doesn't lay itself out correctly if it is set after the initial control initialization. This method can be used to forcibly set the control sizes.</remarks>
        /// <param name="c">The control to modified</param>
        /// <param name="height">The new height</param>
        public static void SetFixedHeight(System.Windows.Forms.Control c, int height)
        {
            c.MinimumSize = MutateSize(c.MinimumSize, null, height);
            c.MaximumSize = MutateSize(c.MaximumSize, null, height);
            c.Size = MutateSize(c.Size, null, height);
        }

        /// <summary>
        /// Turns AutoSize to <paramref name="val"/> on the hierarchy of controls at and below <paramref name="root"/>
        /// </summary>
        /// <param name="root">The base control to start from</param>
        /// <param name="val">The value to turn AutoSize to, i.e. true or false</param>
        public static void RecursivelySetAutoSize(System.Windows.Forms.Control root, bool val)
        {
            // Children are switched before the root so the root's auto-size sees their final
            // setting.
            foreach(System.Windows.Forms.Control child in root.Controls)
                RecursivelySetAutoSize(child, val);
            root.AutoSize = val;
        }

        /// <summary>
        /// Clamps a value between a min and a max using a comparable interface.
        /// 
        /// If |val| is less than or equal to |min| it returns |min|
        /// If |val| is greater than or equal to |max| it returns |max|
        /// </summary>
        public static DataType Clamp<DataType>(DataType val, DataType min, DataType max) where DataType : IComparable
        {
            // The min check comes first. If min exceeds max, values at or below min still return
            // min. Example: Clamp(5,0,3) gives 3 and Clamp(-1,0,3) gives 0.
            if (val.CompareTo(min) <= 0) return min;
            if (val.CompareTo(max) >= 0) return max;
            return val;
        }

        /// <summary>
        /// Set union use in conjunction with a list of rectangles
        /// </summary>
        ///
        /// <param name="rectangles">A collection of rectangles</param>
        public static Rectangle RectangleUnion(IEnumerable<System.Drawing.Rectangle> rectangles)
        {
            // Start out with an nice infinite rectangle
            Rectangle bounds = new Rectangle(int.MaxValue, int.MaxValue, 0, 0);

            // Expand the rectangle to contain the set of passed in rectangles
            foreach (Rectangle rect in rectangles)
            {
                // The int.MaxValue check marks the first rectangle. The sentinel X must not be
                // subtracted into the width.
                if (rect.X < bounds.X)
                {
                    // Keep the right edge in place when moving the left edge
                    if (bounds.X != int.MaxValue)
                        bounds.Width += bounds.X - rect.X;
                    bounds.X = rect.X;
                }
                if (rect.Y < bounds.Y)
                {
                    // Keep the bottom edge in place when moving the top edge
                    if (bounds.Y != int.MaxValue)
                        bounds.Height += bounds.Y - rect.Y;
                    bounds.Y = rect.Y;
                }

                if (rect.Right > bounds.Right)
                    bounds.Width = rect.Right - bounds.Left;
                // Worked example: (0,0,10,10) then (5,-5,10,10). The top moves to -5 and the
                // height grows by 5, then the right edge extends to give (0,-5,15,15).
                if (rect.Bottom > bounds.Bottom)
                    bounds.Height = rect.Bottom - bounds.Top;
            }

            // With no rectangles this returns (int.MaxValue, int.MaxValue, 0, 0), not
            // Rectangle.Empty.
            return bounds;

        }


        /// <summary>
        /// SuspendLayout for a tree of controls
        /// </summary>
        /// 
        /// <param name="root">Base control</param>
        ///
        /// <remarks>
        /// This will walk the controls (root and below)
        /// hierarchy and issue a SuspendLayout on each
        /// 
        /// The reason this call is being added is becasue
        /// we found that on Win9x machines if you are adding a lot of controls at once
        /// the system is less efficient unless SuspendLayout is used.
        /// 
        /// Please use call RecursiveResumeLayout() after
        /// calling this to turn LayoutSuspend back on.
        /// </remarks>
        public static void RecursiveSuspendLayout(Control root)
        {
            // The root is suspended before its children, and resume runs in the reverse order.
            root.SuspendLayout();

            foreach (Control child in root.Controls)
                RecursiveSuspendLayout(child);
        }


        /// <summary>
        /// ResumeLayout for a tree of controls
        /// </summary>
        /// 
        /// <param name="root">Base control</param>
        ///
        /// <remarks>
        /// This function will all ResumeLayout on the passed
        /// in control and below in the hierarchy. It is intended
        /// to be used such as RecursiveSuspendLayout.
        /// </remarks>
        public static void RecursiveResumeLayout(Control root)
        {
            // Passing true performs any layout that was deferred while suspended.
            RecursiveResumeLayout(root, true);
        }


        /// <summary>
        /// ResumeLayout for a tree of controls
        /// </summary>
        /// 
        /// <param name="root">Base control</param>
        /// <param name="performPendingLayouts">True to perform all pending layout, otherwise false.</param>
        ///
        /// <remarks>
        /// This function will call ResumeLayout on the passed
        /// in control and below in the hierarchy. 
        ///
        /// It is intended to be used such as RecursiveSuspendLayout.
        /// </remarks>
        public static void RecursiveResumeLayout(Control root, bool performPendingLayouts)
        {
            // Children resume first so the root's layout runs last, after every child has resumed.
            foreach (Control child in root.Controls)
            {
                RecursiveResumeLayout(child, performPendingLayouts);
            }

            root.ResumeLayout(performPendingLayouts);
        }

        /// <summary>
        /// Union two rectangles
        /// </summary>
        /// <param name="lhs">Left hand side of the union</param>
        /// <param name="rhs">Right hand side of the union</param>
        /// <returns>The union of the two rectangles</returns>
        public static Size UnionSizes(Size lhs, Size rhs)
        {
            // Takes the per-dimension maximum. For example, (10,40) and (30,20) give (30,40).
            return new Size(Math.Max(lhs.Width, rhs.Width), Math.Max(lhs.Height, rhs.Height));
        }

        /// <summary>
        /// Convenience routine for IntersectSizes, used to avoid breaking backwards compatibility.
        /// </summary>
        /// <param name="lhs">Left hand side of the intersection</param>
        /// <param name="rhs">Right hand side of the intersection</param>
        /// <returns>The standard intersection of two rectangles</returns>
        public static Size IntersectSizes(Size lhs, Size rhs)
        {
            // Note: default behavior is to not ignore zero.
            return IntersectSizes(lhs, rhs, false);
        }

        /// <summary>
        /// Intersect two rectangles
        /// </summary>
        /// <param name="lhs">Left hand side of the intersection</param>
        /// <param name="rhs">Right hand side of the intersection</param>
        /// <param name="ignoreZero">True to ignore an unset dimension instead of setting it as 0</param>
        /// <returns>The intersection of the two rectangles</returns>
        public static Size IntersectSizes(Size lhs, Size rhs, bool ignoreZero)
        {
            // case 1, do a basic min intersect, treating an unset val as 0.
            if (ignoreZero == false)
            {
                // Here zero wins. For example, (0,50) and (30,20) give (0,20).
                return new Size(Math.Min(lhs.Width, rhs.Width), Math.Min(lhs.Height, rhs.Height));
            }

            // case 2, special case intersection, where an unset val means unconstrained.
            if (lhs.Width == 0)
                lhs.Width = int.MaxValue;

            if (lhs.Height == 0)
                lhs.Height = int.MaxValue;

            if (rhs.Width == 0)
                rhs.Width = int.MaxValue;

            if (rhs.Height == 0)
                rhs.Height = int.MaxValue;

            // Example: (0,50) and (30,20) give (30,20). (0,50) and (0,20) give (0,20).
            Size retVal = new Size(Math.Min(lhs.Width, rhs.Width), Math.Min(lhs.Height, rhs.Height));

            // Unconstrained results are mapped back to 0. An input of exactly int.MaxValue is also
            // returned as 0.
            if(int.MaxValue == retVal.Width)
                retVal.Width = 0;

            if (int.MaxValue == retVal.Height)
                retVal.Height = 0;

            return retVal;

        }

        /// <summary>
        /// Convenience method to create a Padding from old padding
        /// </summary>
        /// <param name="oldPadding">Padding to use as the basis for the new padding</param>
        /// <param name="left">Left pad the control will use</param>
        /// <param name="top">Top pad the control will use</param>
        /// <param name="right">Right pad the control will use</param>
        /// <param name="bottom">Bottom pad the control will use</param>
        /// <returns></returns>
        public static Padding MutatePadding(Padding oldPadding, int? left, int? top, int? right, int? bottom)
        {
            // Padding is a struct, so this copy leaves oldPadding unchanged.
            Padding newPadding = oldPadding;
            if (left != null)
                newPadding.Left = left.GetValueOrDefault();
            if (top != null)
                newPadding.Top = top.GetValueOrDefault();
            if (right != null)
                newPadding.Right = right.GetValueOrDefault();
            if (bottom != null)
                newPadding.Bottom = bottom.GetValueOrDefault();
            return newPadding;
        }

        /// <summary>
        /// Given a control reset all of it's control hierarchy parents to null.
        /// </summary>
        /// <param name="root">Root control who's control hierarchy should be orphaned</param>
        public static void UnrootControlHierarchy(Control root)
        {
            // These two operations really should go hand in hand. Hence why the method handles both of them at once.
            if(0 == root.Controls.Count)
                return; // perf opt, not strictly necessary

            foreach (Control child in root.Controls)
                UnrootControlHierarchy(child);
            // Children are unrooted before the root is cleared. Recursion only clears each child's
            // own collection, so enumeration of root.Controls stays valid. Clear removes controls
            // without disposing them.
            root.Controls.Clear();
        }

        /// <summary>
        /// Converts the entire control (c) with all its children into a string hierarchy.
        /// </summary>
        /// <param name="c">The control to translate to a string</param>
        /// <param name="level">For recursion</param>
        /// <returns>A string representing the control and all its children</returns>
        public static string GenerateControlHierarchyString(Control c, int level)
        {
            // Indent is two dots per level, so level 2 with a Button gives "..... Button".
            string ret = string.Format("{0:g} {1:g}{2:g}", new string('.', level * 2), c.GetType().Name, System.Environment.NewLine);

            foreach (Control child in c.Controls)
                ret += GenerateControlHierarchyString(child, level + 1);

            return ret;
        }

        /// <summary>
        /// The argument is by ref so the caller's reference is nulled. A second call sees null and
        /// does nothing.
        /// </summary>
        public static void DisposeAndNullControl<ControlType>(ref ControlType control) where ControlType : Control
        {
            if(null != control)
            {
                // This skips Dispose on a control that is already disposed.
                if (false == control.IsDisposed)
                    control.Dispose();

                control = null;
            }

        }

        public static Rectangle DeflateRectangle(Rectangle rect, Padding pad)
        {
            // Example: (0,0,100,50) deflated by 10 on every side gives (10,10,80,30). Padding
            // wider than the rectangle gives a negative width.
            return Rectangle.FromLTRB(rect.Left + pad.Left, rect.Top + pad.Top, rect.Right - pad.Right, rect.Bottom - pad.Bottom);
        }
    }
}
