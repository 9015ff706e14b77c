using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Interface for query access to a chain of Bspline poles and knots.
    /// </summary>
    public interface IBsplineCurve : IPrimitiveCurve
        {
        /// <summary>
        /// Get order of B-spline.
        /// </summary>
        Int32 GetOrder();

        /// <summary>
        /// Get closed status of B-spline.
        /// </summary>
        Boolean GetClosed();

        /// <summary>
        /// Get number of control point of B-spline.
        /// </summary>
        Int32 GetControlPointCount();

        /// <summary>
        /// Enumerable model of DPoint3d control points.
        /// </summary>
        IEnumerable<DPoint3d> ControlPoints();

        /// <summary>
        /// Get number of weight of B-spline.
        /// </summary>
        Int32 GetWeightCount();

        /// <summary>
        /// Enumerable model of double weights.
        /// </summary>
        IEnumerable<Double> Weights();

        /// <summary>
        /// Get number of knot of B-spline.
        /// </summary>
        Int32 GetKnotCount();

        /// <summary>
        /// Enumerable model of double knots.
        /// </summary>
        IEnumerable<Double> Knots();
        }

    /// <summary>
    /// Construction interface to BsplineCurve
    /// </summary>
    public interface IBsplineCurveConstruction : IBsplineCurve
        {
        /// <summary>
        /// Set order of B-spline.
        /// </summary>
        Boolean SetOrder(Int32 order);

        /// <summary>
        /// Set closed status of B-spline.
        /// </summary>
        Boolean SetClosed(Boolean closed);

        /// <summary>
        /// Add one more control point to B-spline.
        /// </summary>
        Boolean AddControlPoint(DPoint3d controlPoint);

        /// <summary>
        /// Add one more weight to B-spline.
        /// </summary>
        Boolean AddWeight(Double weight);

        /// <summary>
        /// Add one more knot to B-spline.
        /// </summary>
        Boolean AddKnot(Double knot);

        /// <summary>
        /// Validate BsplineCurve by user sets order, number control point,
        /// closed parameter, knot vector, whether use weight and weights vector.
        /// </summary>
        Boolean ValidateConstruction();
        }
    }
