/*
 * Holds a profile's outer perimeter and optional holes as 3D curves in the XY plane during import.
 * The setters accept EC curve instances (converted through ImpCurve at a given precision), point
 * arrays, or 2D curves mapped onto the XY plane. The 2D properties flatten the curves back, and
 * Equals compares two shapes within a precision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Structural.Ism.ApiImp;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using System.Data.OleDb;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO
{
    internal class ProfileShape
    {
        private readonly ImportSession Session;

        public IsmCurve3D Perimiter;

        /// <summary>
        /// Stays null until the first AddHole call, which is why the count and 2D accessors check
        /// for null.
        /// </summary>
        public List<IsmCurve3D> Holes
        {
            get;
            private set;
        }

        public int HolesCount
        {
            get {
                if (Holes == null)
                    return 0;
                return Holes.Count();
            }
        }
  
        /// <summary>
        /// Returns null when no perimeter has been set.
        /// </summary>
        public IsmCurve2D Perimiter2D
        {
            get
            {
                if (Perimiter != null)
                    return Perimiter.FlattenedToXYPlane();
                return null;
            }
        }
 
        /// <summary>
        /// Returns null rather than an empty array when no hole was ever added.
        /// </summary>
        public IsmCurve2D[] Holes2D
        {
            get
            {
                if (Holes == null)
                    return null;
                var list = new List<IsmCurve2D>();
                foreach (var list3d in Holes)
                {
                    IsmCurve2D c2d = list3d.FlattenedToXYPlane();
                    list.Add(c2d);
                }
                return list.ToArray();
            }
        }

        public ProfileShape(ImportSession session)
        {
            Session = session;
        }
        /// <summary>
        /// The curve instance is converted by ImpCurve using this session and precision.
        /// </summary>
        public void SetPerimeter(IECInstance curve, double precision)
        {
            ImpCurve curveProcessor = new ImpCurve(Session, null, curve, null, precision);
            Perimiter = curveProcessor.CreateCurve(true);
        }
        public void SetPerimeter(IsmPoint2D[] rpt)
        {
            // IsmPolygon2D has the CCW check built in.
            IsmPolygon2D pgon = new IsmPolygon2D(rpt);
            IsmCurve2D curve = pgon.Perimeter;
            Perimiter = curve.MappedToXYPlane();
        }

        public void SetPerimeter(IsmCurve2D curve)
        {
            Perimiter = curve.MappedToXYPlane();
        }

        public void SetPerimeter(IsmCurveChain2D curveChain)
        {
            Perimiter = ((IsmCurve2D)curveChain).MappedToXYPlane();
        }

        public void AddHole(IECInstance curve, double precision)
        {
            ImpCurve curveProcessor = new ImpCurve(Session, null, curve, null, precision);
            IsmCurve3D hole = curveProcessor.CreateCurve(true);
            AddHole(hole);
        }

        /// <summary>
        /// Creates the list on first use, so holes are kept in insertion order.
        /// </summary>
        public void AddHole(IsmCurve3D hole)
        {
            if (Holes == null)
                Holes = new List<IsmCurve3D>();
            Holes.Add(hole);
        }
        /// <summary>
        /// Holes are compared pairwise by index, so the same holes in a different order do not
        /// match. The other shape's holes are read only when both counts are non-zero.
        /// </summary>
        public bool Equals(ProfileShape sh, double precision)
        {
            var count = HolesCount;
            if (count != sh.HolesCount)
                return false;
            if (!Perimiter.Equals(sh.Perimiter, 0d, precision))
                return false;

            for (var x = 0; x < count; x++)
            {
                var hole = Holes[x];
                var holesh = sh.Holes[x];
                if (!hole.Equals(holesh, 0d, precision))
                    return false;
            }
            return true;
        }
    }
}
