/*
 * A mutable value type holding a cell's four margins. The constructor takes them in the order top,
 * bottom, left, right. Because this is a struct, setting a property on a copy leaves the original
 * unchanged.
 */
using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET.Elements
    {
    public struct TableCellMarginValues
        {
        private double m_top;
        private double m_bottom;
        private double m_left;
        private double m_right;
        public TableCellMarginValues (double top, double bottom, double left, double right) { m_top = top; m_bottom = bottom; m_left = left; m_right = right; }

        public double Top { get { return m_top; } set { m_top = value; } }
        public double Bottom { get { return m_bottom; } set { m_bottom = value; } }
        public double Left { get { return m_left; } set { m_left = value; } }
        public double Right { get { return m_right; } set { m_right = value; } }
        }
    }
