/*
 * Numbers the solid primitive kinds as int values, with None as zero and the seven kinds numbered
 * 1 through 7.
 */
using System;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Enum of solid primitives type.
    /// </summary>
    public enum SolidPrimitiveType
        {
        None        = 0,
        DgnTorusPipe = 1,
        DgnCone     = 2,
        DgnBox      = 3,
        DgnSphere   = 4,
        DgnExtrusion = 5,
        DgnRotationalSweep = 6,
        DgnRuledSweep = 7,
        }
    }
