// The axes of an IfcGrid as ImpAsGrid builds an ISM grid from them: each axis curve in the grid's
// placement, as a polyline or a circular arc with its tag, its id and its axis group (U, V or W), and the
// kind of grid they make. Written from ImpAsGrid's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
{
    internal class Polyline3DWithTagAndID
    {
        public IsmPolyline3D IsmPolyline3D;
        public string Tag;
        public string ID;
        public string AxisGroup;
    }

    internal class CircularArc3DWithTagAndID
    {
        public IsmCircularArc3D IsmCircularArc3D;
        public string Tag;
        public string ID;
        public string AxisGroup;
    }

    internal class GridAxes
    {
        public enum GridTypes
        {
            None,
            Cartesian,
            Radial,
            Custom,
        }

        public List<Polyline3DWithTagAndID> Polylines = new List<Polyline3DWithTagAndID>();
        public List<CircularArc3DWithTagAndID> CircularArcs = new List<CircularArc3DWithTagAndID>();
        public GridTypes GridType = GridTypes.None;
        public IsmPoint3D RAxis;
        public IsmPoint3D SAxis;
        /// <summary>The common centre of a radial grid's arcs.</summary>
        public IsmPoint3D InterectionPoint;

        public GridAxes(IECInstance ifcGrid, ImportSession session, ImpPlacement placement)
        {
            foreach (string group in new[] { "U", "V", "W" })
                foreach (IECInstance axis in session.IfcModel.RefMembers.GetArray(ifcGrid, "IfcGrid_" + group + "Axes", true))
                    AddAxis(axis, group, session, placement);

            RAxis = placement.LCS.Axes.RAxis;
            SAxis = placement.LCS.Axes.SAxis;
            if (Polylines.Count == 0 && CircularArcs.Count == 0)
                return;

            if (CircularArcs.Count == 0)
            {
                // Straight axes that all run along one of two perpendicular directions make a cartesian grid.
                IsmPoint3D dir = Polylines[0].IsmPolyline3D.StartDirection.UnitVector();
                bool cartesian = Polylines.All(p => p.IsmPolyline3D.ControlPoints().Count == 2
                    && (1 - Math.Abs(dir.DotProduct(p.IsmPolyline3D.StartDirection.UnitVector())) < IsmTolerances.PlanarTolerance
                        || Math.Abs(dir.DotProduct(p.IsmPolyline3D.StartDirection.UnitVector())) < IsmTolerances.PlanarTolerance));
                if (cartesian)
                {
                    RAxis = dir;
                    SAxis = placement.LCS.Axes.TAxis.CrossProduct(dir).UnitVector();
                    GridType = GridTypes.Cartesian;
                    return;
                }
            }
            else
            {
                // Arcs about one centre, with straight axes through it, make a radial grid.
                IsmPoint3D center = CircularArcs[0].IsmCircularArc3D.Center;
                double tolerance = IsmTolerances.PlanarTolerance;
                bool radial = CircularArcs.All(a => a.IsmCircularArc3D.Center.Distance(center) < tolerance)
                    && Polylines.All(p => p.IsmPolyline3D.ControlPoints().Count == 2 && OnLine(center, p.IsmPolyline3D));
                if (radial)
                {
                    InterectionPoint = center;
                    GridType = GridTypes.Radial;
                    return;
                }
            }
            GridType = GridTypes.Custom;
        }

        static bool OnLine(IsmPoint3D point, IsmPolyline3D line)
        {
            IsmPoint3D dir = line.EndPoint.Minus(line.StartPoint);
            IsmPoint3D toPoint = point.Minus(line.StartPoint);
            return dir.CrossProduct(toPoint).Magnitude() <= IsmTolerances.PlanarTolerance * Math.Max(1.0, dir.Magnitude());
        }

        void AddAxis(IECInstance axis, string group, ImportSession session, ImpPlacement placement)
        {
            IECInstance curve = session.IfcModel.RefMembers.GetSingle(axis, "IfcGridAxis_AxisCurve", true);
            if (curve == null)
            {
                session.AddLogMessage(axis, Resources.Log_MissReqProp, "IfcGridAxis.AxisCurve");
                return;
            }
            IsmCurve3D ismCurve = new ImpCurve(session, null, curve, placement, IsmTolerances.PlanarTolerance).CreateCurve();
            string tag = IfcSchema.GetString(axis["AxisTag"], null);
            string id = IfcSchema.GetGlobalID(axis) ?? (group + "_" + (tag ?? axis.InstanceId));

            IsmCircularArc3D arc = ismCurve as IsmCircularArc3D;
            if (arc != null)
                CircularArcs.Add(new CircularArc3DWithTagAndID { IsmCircularArc3D = arc, Tag = tag, ID = id, AxisGroup = group });
            else if (ismCurve != null)
            {
                IsmPolyline3D polyline = ismCurve as IsmPolyline3D ?? ismCurve.ToDefaultPolyline();
                Polylines.Add(new Polyline3DWithTagAndID { IsmPolyline3D = polyline, Tag = tag, ID = id, AxisGroup = group });
            }
        }
    }
}
