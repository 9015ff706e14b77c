/*
 * Declares read access to a B-spline surface described separately in the u and v directions:
 * order, closure and control point count per direction, with the control points, weights and each
 * knot vector exposed as a count paired with an enumerable. IBsplineSurfaceConstruction extends
 * the read interface, so a surface being built can still be queried while its setters and Add
 * methods fill it. ValidateConstruction is declared for checking the accumulated data once filling
 * is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.GeometryNET.Common
    {
    public interface IBsplineSurface : IParametricSurface
        {
        Int32 GetOrderU();

        Boolean GetClosedU();

        Int32 GetNumUControlPoint();

        Int32 GetOrderV();

        Boolean GetClosedV();

        Int32 GetNumVControlPoint();

        Int32 GetControlPointCount();

        IEnumerable<DPoint3d> ControlPoints();

        Int32 GetWeightCount();

        IEnumerable<Double> Weights();

        Int32 GetKnotUCount();

        /// <summary>
        /// Enumerable model of doubles for the u knot vector.
        /// </summary>
        IEnumerable<Double> KnotUs();

        Int32 GetKnotVCount();

        /// <summary>
        /// Enumerable model of doubles for the v knot vector.
        /// </summary>
        IEnumerable<Double> KnotVs();
        }

    public interface IBsplineSurfaceConstruction : IBsplineSurface
        {
        Boolean SetOrderU(Int32 orderU);

        Boolean SetClosedU(Boolean closedU);

        Boolean SetNumUControlPoint(Int32 numUControlPoint);

        Boolean SetOrderV(Int32 orderV);

        Boolean SetClosedV(Boolean closedV);

        Boolean SetNumVControlPoint(Int32 numVControlPoint);

        /// <summary>
        /// Points are added one at a time, while the u and v counts are set separately through
        /// SetNumUControlPoint and SetNumVControlPoint.
        /// </summary>
        Boolean AddControlPoint(DPoint3d controlPoint);

        Boolean AddWeight(Double weight);

        Boolean AddKnotU(Double knotU);

        Boolean AddKnotV(Double knotV);

        /// <summary>
        /// Validate this B-spline surface.
        /// </summary>
        Boolean ValidateConstruction();
        }
    }
