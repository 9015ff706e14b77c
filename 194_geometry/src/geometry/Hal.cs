/*
 * Defines a horizontal alignment type with fixed field and feature names, together with its import
 * form. Each toItem overload returns null for null input. Otherwise it makes an empty Halignment,
 * attaches the relation item and fills it from the curve chain, line string or single line.
 */
using System;
using Bentley.Geometry.Common;
using relation;

namespace geometry
{
    public class Hal : BaseAlignment
    {
        private const string field = "Alignment";
        private const string feature = "Hal";

        public Hal(string name, string short_name)
            : base(field, name, short_name, feature)
        {
        }
    }
}

namespace geometry.ieimport
{
    public sealed partial class Halignment : Hal, IImportItem
    {
        public bool canImport()
        {
            // An import succeeds only when at least one curve piece was added, so a chain holding
            // only unsupported primitives is refused here.
            return isValid();
        }

        public void setNames(Names names)
        {
            this.Names = names;
            // If FeatureName is still blank or whitespace after the names are set, a name from
            // Globals.createName is used.
            if (String.IsNullOrWhiteSpace(FeatureName)) 
                FeatureName = Globals.createName("Halignment");
        }

        public void setNotes(string notes)
        {
            this.Notes = notes;
        }

        public static ieimport.IImportItem toItem(CurveChain curveChain, relation.Item r)
        {
            if (curveChain == null) return null;
            Halignment res = new Halignment();
            res.RelationItem = r;
            CurveHelpers.AddCurves(res, curveChain);
            return res;
        }

        public static ieimport.IImportItem toItem(LineString str, relation.Item r)
        {
            if (str == null) return null;

            Halignment res = new Halignment();
            res.RelationItem = r;
            res.addSegments(str);
            return res;
        }

        public static ieimport.IImportItem toItem(LineSegment line, relation.Item r)
        {
            if (line == null) return null;

            Halignment res = new Halignment();
            res.RelationItem = r;
            res.addItem(CurveLine.toLine(line));
            return res;
        }
    }
}
