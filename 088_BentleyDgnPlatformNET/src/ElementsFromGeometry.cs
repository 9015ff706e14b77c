// Elements made from geometry: an element built for a model holds its type and points until AddToModel puts it
// into the model's design file, and the common-geometry conversions between elements and line geometry.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.GeometryNET.Common;

namespace Bentley.DgnPlatformNET.Elements
    {
    public abstract partial class Element
        {
        DgnModel m_newInModel;
        MSElementType m_newType;
        Bentley.GeometryNET.DPoint3d[] m_newPoints;

        /// <summary>A new element of that type for that model, not yet added to it.</summary>
        internal Element (DgnModel model, MSElementType type, IEnumerable<Bentley.GeometryNET.DPoint3d> points)
            {
            if (null == model)
                throw new ArgumentNullException ("model");
            m_newInModel = model;
            m_newType = type;
            m_newPoints = points.ToArray ();
            }

        /// <summary>The element's points: its own until it is added, then those the model holds.</summary>
        internal unsafe Bentley.GeometryNET.DPoint3d[] GetPoints ()
            {
            if (null != m_newPoints)
                return (Bentley.GeometryNET.DPoint3d[])m_newPoints.Clone ();
            Bentley.DgnPlatform.PersistentElementRef* r = NativeElementRef;
            int n = Module1.ElementRef_GetPointCount (r);
            double[] xyz = new double[3 * n];
            fixed (double* p = xyz)
                Module1.ElementRef_GetPoints (r, p);
            Bentley.GeometryNET.DPoint3d[] points = new Bentley.GeometryNET.DPoint3d[n];
            for (int i = 0; i < n; i++)
                points[i] = new Bentley.GeometryNET.DPoint3d (xyz[3 * i], xyz[3 * i + 1], xyz[3 * i + 2]);
            return points;
            }

        /// <summary>Adds the new element to its model; an element already in a model can't be added again.</summary>
        public unsafe StatusInt AddToModel ()
            {
            if (null == m_newInModel)
                return StatusInt.Error;
            double[] xyz = m_newPoints.SelectMany (p => new[] { p.X, p.Y, p.Z }).ToArray ();
            int status = 0;
            Bentley.DgnPlatform.PersistentElementRef* added;
            fixed (double* p = xyz)
                added = Module1.DgnModel_AddElement (m_newInModel.GetDgnModelP (), (int)m_newType, 0, p, m_newPoints.Length, &status);
            if (null == added)
                return new StatusInt (status);
            m_native = Module1.ElementHandle_FromElementRef (added);
            m_newInModel = null;
            m_newPoints = null;
            return StatusInt.Success;
            }
        }

    public partial class DisplayableElement
        {
        internal DisplayableElement (DgnModel model, MSElementType type, IEnumerable<Bentley.GeometryNET.DPoint3d> points) : base (model, type, points) { }
        }

    public partial class LineElement
        {
        /// <summary>A line from the segment's start to its end, for the model; the template element is not used.</summary>
        public LineElement (DgnModel dgnModel, Element templateElement, Bentley.GeometryNET.DSegment3d segment) : base (dgnModel, MSElementType.Line, new[] { segment.StartPoint, segment.EndPoint }) { }
        }

    public partial class ExtendedNonGraphicsElement
        {
        /// <summary>A new non-graphic element (type 66, no points) for the model: the holder of instances stored on their own.</summary>
        internal ExtendedNonGraphicsElement (DgnModel model) : base (model, MSElementType.MicroStation, new Bentley.GeometryNET.DPoint3d[0]) { }
        }

    public partial class LineStringBaseElement
        {
        internal LineStringBaseElement (DgnModel model, MSElementType type, IEnumerable<Bentley.GeometryNET.DPoint3d> points) : base (model, type, points) { }
        }

    public partial class LineStringElement
        {
        /// <summary>A line string through the points, for the model; the template element is not used.</summary>
        public LineStringElement (DgnModel dgnModel, Element templateElement, Bentley.GeometryNET.DPoint3d[] points) : base (dgnModel, MSElementType.LineString, points) { }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    public unsafe partial class DgnCommonGeometry
        {
        /// <summary>The element that draws the geometry in the model: a line for a segment, a line string for a line string.</summary>
        public static Elements.Element IGeometryToElement (DgnModel dgnModel, IGeometry geometry)
            {
            ILineSegment segment = geometry as ILineSegment;
            if (null != segment)
                {
                Bentley.GeometryNET.DPoint3d start, end;
                segment.GetLineSegment (out start, out end);
                return new Elements.LineElement (dgnModel, null, new Bentley.GeometryNET.DSegment3d (start, end));
                }
            ILineString lineString = geometry as ILineString;
            if (null != lineString)
                return new Elements.LineStringElement (dgnModel, null, lineString.Points ().ToArray ());
            throw new ArgumentException ("The geometry has no element form", "geometry");
            }

        /// <summary>The geometry that the element draws: a segment for a line, a line string for a line string.</summary>
        public static IGeometry ElementGraphicsToIGeometry (Elements.Element element)
            {
            Bentley.GeometryNET.DPoint3d[] points = element.GetPoints ();
            if (element is Elements.LineElement && 2 == points.Length)
                return new LineSegment (points[0], points[1]);
            LineString lineString = new LineString ();
            foreach (Bentley.GeometryNET.DPoint3d p in points)
                lineString.AddPoint (p);
            return lineString;
            }
        }
    }
