/*
 * Holds an alignment as an ordered list of curve pieces plus an optional link to a relation item.
 * Pieces come in one at a time through addItem, or through addSegments, which cuts a line string
 * into straight lines. isValid reports whether any piece was stored.
 */
using System.Collections.Generic;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using relation;

namespace geometry
{
    public class BaseAlignment : Item
    {
        /// <summary>
        /// Pieces kept in the order they were added; the indexer reads from this list.
        /// </summary>
        List<CurveItem> items_;
        relation.Item ritem_;

        public BaseAlignment(string field_name, string name, string short_name, string feature_name)
            : base(field_name, name, short_name, feature_name)
        {
            items_ = new List<CurveItem>();
            ritem_ = null;
        }

        public BaseAlignment() 
        {
            items_ = new List<CurveItem>();
            ritem_ = null;
        }

        public List<CurveItem> Items
        {
            get { return items_; }
        }

        public relation.Item RelationItem
        {
            get { return ritem_; }
            set { ritem_ = value; }
        }

        public CurveItem this[int index]
        {
            get
            {
                return items_[index];
            }
        }

        public void addItem(CurveItem item)
        {
            if (item != null)
                items_.Add(item);
        }

        /// <summary>
        /// Turns N points into N-1 lines, each joining a point to the next one, so 4 points give 3
        /// lines and 0 or 1 points give none.
        /// </summary>
        public void addSegments(LineString str)
        {
            if (str == null) return;

            int p_count = str.GetPointCount();
            for (int p = 0; p < p_count - 1; p++)
            {
                DPoint3d start, end;
                start = new DPoint3d(); end = new DPoint3d();

                str.TryGetPoint(p, out start);
                int next = p + 1;
                str.TryGetPoint(next, out end);

                items_.Add(CurveLine.toLine(start, end) as CurveItem);
            }
        }

        public bool isValid()
        {
            return items_.Count > 0;
        }
    }
}
