using System;
using System.Linq;
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    /// <summary> Query interface for a circular arc.
    /// </summary>
    public interface ICircularArc : IPrimitiveCurve
        {
        /// <summary>
        /// Gets data of the circular arc.
        /// </summary>
        /// <param name="placement"> The center and orientation.</param>
        /// <param name="radius">The cicle radius.</param>
        /// <param name="startAngle">The angle (in xy plane) from x axis to start.</param>
        /// <param name="sweepAngle">The angle (in xy plane) from start to end.</param>
        void GetCircularArc(
                [Description("Center and orientation")] out IPlacement placement,
                [Description("cicle radius.")] out Double radius,
                [Description("Angle (in xy plane) from x axis to start.")] out Angle startAngle,
                [Description("Angle (in xy plane) from start to end.")] out Angle sweepAngle
                );
        }
    }
