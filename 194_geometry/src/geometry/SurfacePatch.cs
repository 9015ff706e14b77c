/*
 * Imports a library surface patch as two point lists, the exterior boundary and the holes. toItem
 * walks the exterior loop's curves and every hole loop, turns each into points with
 * GeometryGroupHelper.GetBoundElement and appends them in order. An import counts as valid once
 * the exterior holds a point.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Bentley.Geometry.Common;
using geometry;

namespace geometry
{
    public sealed partial class SurfacePatch : Item, ieimport.IImportItem
    {
        private const string field = "SurfacePatch";
        private const string feature = "SurfacePatch";

        public SurfacePatch() : this(String.Empty) { }

        /// <summary>
        /// All hole loops share this one list, so each hole's points follow the previous hole's
        /// with nothing marking where a loop ends.
        /// </summary>
        List<wrapper.WPoint3d> holes_ = new List<wrapper.WPoint3d>();
        List<wrapper.WPoint3d> exteriors_ = new List<wrapper.WPoint3d>();

        public SurfacePatch(string field_name, string name, string short_name, string feature_name)
            : base(field_name, name, short_name, feature_name)
        {
        }

        public List<wrapper.WPoint3d> Holes
        {
            get { return holes_; } 
            set { holes_ = value; }
        }

        public List<wrapper.WPoint3d> Exteriors
        {
            get { return exteriors_; } 
            set { exteriors_ = value; }
        }

        public bool isValid()
        {
            return exteriors_.Count > 0;
        }

        #region IImportItem Members

        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            return isValid();
        }

        public void setNames(Names names)
        {
            Names = names;
            // A blank FeatureName is filled with Globals.createName applied to the field constant.
            if (String.IsNullOrWhiteSpace(FeatureName))
                FeatureName = Globals.createName(field);
        }

        public void setNotes(string notes)
        {
            Notes = notes;
        }

        #endregion

        /// <summary>
        /// Takes single curves; used for the pieces of the exterior loop.
        /// </summary>
        private static void AddCurvePoints(List<wrapper.WPoint3d> points, IEnumerable<IPrimitiveCurve> curves)
        {
            foreach (IPrimitiveCurve curve in curves)
            {
                points.AddRange(geometry.GeometryGroupHelper.GetBoundElement(curve));
            }
        }

        /// <summary>
        /// Takes whole loops, one curve chain per loop; used for the holes.
        /// </summary>
        private static void AddLoopPoints(List<wrapper.WPoint3d> points, IEnumerable<ICurveChain> curves)
        {
            foreach (ICurveChain curve in curves)
            {
                points.AddRange(geometry.GeometryGroupHelper.GetBoundElement(curve));
            }
        }

        public static ieimport.IImportItem toItem(Bentley.Geometry.Common.SurfacePatch patch)
        {
            if (patch == null) return null;

            var res = new SurfacePatch();
            // A patch with an empty exterior still returns an item, which canImport then refuses.
            AddCurvePoints(res.exteriors_, patch.GetExteriorLoop().Curves());
            AddLoopPoints(res.holes_, patch.HoleLoops());
            return res;
        }
    }
}
