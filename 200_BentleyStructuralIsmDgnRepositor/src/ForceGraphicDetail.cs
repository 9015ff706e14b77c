/*
 * Holds one detail of a force graphic: its kind, a load point, an optional tail point and a
 * numeric marker, usually built through the static factory.
 */
using System;

using Bentley.GeometryNET;
using Bentley.Structural.Ism.GeometryUtils;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    internal class ForceGraphicDetail
    {
        public enum DetailKind
        {
            Geometry = 1,
            Arrow = 2,
            KeyPoint = 3,
        }

        public DetailKind Kind;
        public DPoint3d LoadPoint;
        public DPoint3d TailPoint;
        public Double Marker;

        /// <summary>
        /// Create does not set TailPoint, so it keeps the default DPoint3d value until assigned.
        /// </summary>
        public static ForceGraphicDetail Create( DetailKind kind, DPoint3d loadPoint, Double marker)
        {
            ForceGraphicDetail result = new ForceGraphicDetail();
            result.Kind = kind;
            result.LoadPoint = loadPoint;
            result.Marker = marker;
            return result;
        }
    }
}
