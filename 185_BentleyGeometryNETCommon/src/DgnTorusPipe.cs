/*
 * Holds a torus pipe: a major circle given by a center, two in-plane vectors and a radius, a pipe
 * of minor radius swept along it through an angle, and a capped flag. The values are fixed at
 * construction and read back together through GetDgnTorusPipe. DgnTorusPipeProxy wraps another
 * IDgnTorusPipe and forwards reads to it. Both classes pass themselves to a handler cast as
 * IDgnTorusPipe, so that overload of DDHandle is chosen.
 */
using System;
using System.ComponentModel;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// Only the concrete pipe carries Serializable; the proxy class does not.
    /// </summary>
    [Serializable]
    public class DgnTorusPipe : NullGeometry, IDgnTorusPipe
        {
        /// <summary>
        /// No setters exist, so these fields are written only by the constructor.
        /// </summary>
        DPoint3d mCenter;
        DVector3d mVectorX;
        DVector3d mVectorY;
        double mMajorRadius;
        double mMinorRadius;
        Angle mSweepAngle;
        bool mCapped;

        public void GetDgnTorusPipe
            (
            [Description("center of major circle")] out DPoint3d center,
            [Description("Direction from center to pipe entry")] out DVector3d vectorX,
            [Description("Perpendicular direction in major circle plane")] out DVector3d vectorY,
            [Description("major circle radius")] out double majorRadius,
            [Description("minor circle radius")] out double minorRadius,
            [Description("major circle sweep angle")] out Angle sweepAngle,
            [Description("true for closed ends")] out bool capped
            )
            {
            // All seven out parameters must be assigned before returning, so every field is copied
            // on each call.
            center = mCenter;
            vectorX = mVectorX;
            vectorY = mVectorY;
            majorRadius = mMajorRadius;
            minorRadius = mMinorRadius;
            sweepAngle = mSweepAngle;
            capped = mCapped;
            }

        public DgnTorusPipe
            (
            [Description("center of major circle")] DPoint3d center,
            [Description("Direction from center to pipe entry")] DVector3d vectorX,
            [Description("Perpendicular direction in major circle plane")] DVector3d vectorY,
            [Description("major circle radius")] double majorRadius,
            [Description("minor circle radius")] double minorRadius,
            [Description("major circle sweep angle")] Angle sweepAngle,
            [Description("true for closed ends")] bool capped
            )
            {
            // Values are stored as given, with no check that the vectors are perpendicular or that
            // the minor radius is smaller than the major radius.
            mCenter = center;
            mVectorX = vectorX;
            mVectorY = vectorY;
            mMajorRadius = majorRadius;
            mMinorRadius = minorRadius;
            mSweepAngle = sweepAngle;
            mCapped = capped;
            }

        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The cast binds the call to the IDgnTorusPipe overload of DDHandle.
            handler.DDHandle ((IDgnTorusPipe)this);
            }
        }

    public class DgnTorusPipeProxy : GeometryProxy<IDgnTorusPipe>, IDgnTorusPipe
        {
        public DgnTorusPipeProxy (IDgnTorusPipe client) : base (client) {}

        public void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The proxy hands itself, not its client, to the handler, so the handler's reads pass
            // through the forwarding method below.
            handler.DDHandle ((IDgnTorusPipe)this);
            }

        public void GetDgnTorusPipe
            (
            [Description("center of major circle")] out DPoint3d center,
            [Description("Direction from center to pipe entry")] out DVector3d vectorX,
            [Description("Perpendicular direction in major circle plane")] out DVector3d vectorY,
            [Description("major circle radius")] out double majorRadius,
            [Description("minor circle radius")] out double minorRadius,
            [Description("major circle sweep angle")] out Angle sweepAngle,
            [Description("true for closed ends")] out bool capped
            )
            {
            // This forwards to the client kept by the GeometryProxy base; nothing is cached, so
            // each call reads the client's current values.
            Client.GetDgnTorusPipe (out center, out vectorX, out vectorY, out majorRadius, out minorRadius, out sweepAngle, out capped);
            }
        }
    }
