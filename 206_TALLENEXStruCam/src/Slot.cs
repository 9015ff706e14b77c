/*
 * Builds closed slot outlines as CompositeCurve objects made of Arc and Line segments, added in
 * boundary order. Each shape has two entry forms. One takes a lead hole and a trail hole, derives
 * the length and direction with Atan2, and calls the other, which takes a start point, a length
 * and an angle in degrees. Corners are found by offsetting perpendicular to the slot axis, either
 * directly with sine and cosine or through PointOnSlot, which rotates a local (along, across)
 * offset by the slot angle. The round slot reaches one radius past both centres, while both square
 * forms end exactly at the centres.
 */
namespace TALLENEX.StruCam
{
    using System;

    /// <summary>
    /// Defines the <see cref="Slot" />.
    /// </summary>
    [Serializable]
    public class Slot
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Slot"/> class.
        /// </summary>
        public Slot()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The RoundSlotToComposite.
        /// </summary>
        /// <param name="leadHole">The leadHole<see cref="Pair"/>.</param>
        /// <param name="trailHole">The trailHole<see cref="Pair"/>.</param>
        /// <param name="radius">The radius<see cref="double"/>.</param>
        /// <returns>The <see cref="CompositeCurve"/>.</returns>
        public static CompositeCurve RoundSlotToComposite(Pair leadHole, Pair trailHole, double radius)
        {
            // This is the vector from the lead hole to the trail hole: Atan2 gives its direction
            // in -π..π, and Length gives its distance. Example: lead (0,0) and trail (0,10) give
            // 90° and 10.
            Pair lineDistance = trailHole - leadHole;
            double angleInRads = Math.Atan2(lineDistance.Y, lineDistance.X);
            double length = lineDistance.Length;

            // The angle is passed in degrees because the overload takes degrees and converts them
            // back to radians.
            return RoundSlotToComposite(leadHole, length, angleInRads * StruCamConstants.RADIANSTODEGREES, radius);
        }

        /// <summary>
        /// The RoundSlotToComposite.
        /// </summary>
        /// <param name="startPoint">The startPoint<see cref="Pair"/>.</param>
        /// <param name="slotLength">The slotLength<see cref="double"/>.</param>
        /// <param name="angleDeg">The angleDeg<see cref="double"/>.</param>
        /// <param name="radius">The radius<see cref="double"/>.</param>
        /// <returns>The <see cref="CompositeCurve"/>.</returns>
        public static CompositeCurve RoundSlotToComposite(Pair startPoint, double slotLength, double angleDeg, double radius)
        {
            double halfPi = Math.PI / 2.0;
            CompositeCurve roundSlotComposite = new CompositeCurve();

            double angleInRads = angleDeg * StruCamConstants.DEGREESSTORADIANS;

            // Axis vector of the slot, running from the lead centre to the trail centre.
            double lineDistanceX = slotLength * Math.Cos(angleInRads);
            double lineDistanceY = slotLength * Math.Sin(angleInRads);
            Pair length = new Pair(lineDistanceX, lineDistanceY);

            // A and B sit one radius either side of the start point, along the perpendicular
            // (-sin, cos) and its opposite. Example: start (0,0), angle 0 and radius 5 give A
            // (0,5) and B (0,-5).
            double x = startPoint.X - radius * Math.Sin(angleInRads);
            double y = startPoint.Y + radius * Math.Cos(angleInRads);
            Pair A = new Pair(x, y);

            x = startPoint.X + radius * Math.Sin(angleInRads);
            y = startPoint.Y - radius * Math.Cos(angleInRads);
            Pair B = new Pair(x, y);

            Pair leadCentre = new Pair(startPoint.X, startPoint.Y);

            // two half circles joined by two straight sides
            Arc leadArc = new Arc(angleInRads + halfPi, angleInRads + 3.0 * halfPi, radius, leadCentre);
            // The lead arc is given angles from axis+90° to axis+270°, which is the half circle on
            // the side of the start point away from the trail; in the example it passes through
            // (-5,0).
            roundSlotComposite.CurveList.Add(leadArc);

            // C and D are B and A shifted by the axis vector. With a length of 20 in the example,
            // C is (20,-5) and D is (20,5).
            Pair C = B + length;
            Line side1 = new Line(B, C);
            roundSlotComposite.CurveList.Add(side1);

            Pair D = A + length;
            // The trail arc uses angles from axis-90° to axis+90°, the half circle beyond the
            // trail centre; in the example it passes through (25,0).
            Pair trailCentre = leadCentre + length;
            Arc trailArc = new Arc(-halfPi + angleInRads, halfPi + angleInRads, radius, trailCentre);
            roundSlotComposite.CurveList.Add(trailArc);

            // The D–A side closes the loop, so the list runs: lead arc, B–C side, trail arc, D–A
            // side.
            Line side2 = new Line(D, A);
            roundSlotComposite.CurveList.Add(side2);

            return roundSlotComposite;
        }

        /// <summary>
        /// The SquareSlotToComposite.
        /// </summary>
        /// <param name="leadHole">The leadHole<see cref="Pair"/>.</param>
        /// <param name="trailHole">The trailHole<see cref="Pair"/>.</param>
        /// <param name="slotHeight">The slotHeight<see cref="double"/>.</param>
        /// <returns>The <see cref="CompositeCurve"/>.</returns>
        public static CompositeCurve SquareSlotToComposite(Pair leadHole, Pair trailHole, double slotHeight)
        {
            // Same conversion as for the round slot, but this overload takes its arguments with
            // the height before the angle.
            Pair lineDistance = trailHole - leadHole;

            double angleInRads = Math.Atan2(lineDistance.Y, lineDistance.X);
            double slotLength = lineDistance.Length;

            return SquareSlotToComposite(leadHole, slotLength, slotHeight, angleInRads * StruCamConstants.RADIANSTODEGREES);
        }

        /// <summary>
        /// The SquareSlotToComposite.
        /// </summary>
        /// <param name="startPoint">The startPoint<see cref="Pair"/>.</param>
        /// <param name="slotLength">The slotLength<see cref="double"/>.</param>
        /// <param name="slotHeight">The slotHeight<see cref="double"/>.</param>
        /// <param name="angleDeg">The angleDeg<see cref="double"/>.</param>
        /// <returns>The <see cref="CompositeCurve"/>.</returns>
        public static CompositeCurve SquareSlotToComposite(Pair startPoint, double slotLength, double slotHeight, double angleDeg)
        {
            CompositeCurve squareSlotComposite = new CompositeCurve();

            double angleInRads = angleDeg * StruCamConstants.DEGREESSTORADIANS;

            double lineDistanceX = slotLength * Math.Cos(angleInRads);
            double lineDistanceY = slotLength * Math.Sin(angleInRads);
            Pair length = new Pair((lineDistanceX), (lineDistanceY));

            // The offset on each side is the full slotHeight, so the outline is 2 × slotHeight
            // wide. Example: start (0,0), angle 0, length 20 and height 3 give A (0,3), B (0,-3),
            // C (20,-3) and D (20,3).
            double halfSlotHeight = slotHeight;

            double x = startPoint.X - (halfSlotHeight) * Math.Sin(angleInRads);
            double y = startPoint.Y + (halfSlotHeight) * Math.Cos(angleInRads);
            Pair A = new Pair(x, y);

            x = startPoint.X + (halfSlotHeight) * Math.Sin(angleInRads);
            y = startPoint.Y - (halfSlotHeight) * Math.Cos(angleInRads);
            Pair B = new Pair(x, y);

            // create the 4 lines of the square slot
            Line square1 = new Line(A, B);
            // Four lines A–B, B–C, C–D and D–A, each starting where the previous one ended.
            squareSlotComposite.CurveList.Add(square1);

            Pair C = B + length;
            Line square2 = new Line(B, C);
            squareSlotComposite.CurveList.Add(square2);

            Pair D = A + length;
            Line square3 = new Line(C, D);
            squareSlotComposite.CurveList.Add(square3);

            Line square4 = new Line(D, A);
            squareSlotComposite.CurveList.Add(square4);
            return squareSlotComposite;
        }

        /// <summary>
        /// The SquareSlotToComposite.
        /// </summary>
        /// <param name="leadHole">The leadHole<see cref="Pair"/>.</param>
        /// <param name="slotLength">The slotLength<see cref="double"/>.</param>
        /// <param name="slotHeight">The slotHeight<see cref="double"/>.</param>
        /// <param name="angleDeg">The angleDeg<see cref="double"/>.</param>
        /// <param name="roundingRadius">The roundingRadius<see cref="double"/>.</param>
        /// <returns>The <see cref="CompositeCurve"/>.</returns>
        public static CompositeCurve SquareSlotToComposite(Pair leadHole, double slotLength, double slotHeight, double angleDeg, double roundingRadius)
        {
            CompositeCurve squareSlotComposite = new CompositeCurve();
            double angleInRads = angleDeg * StruCamConstants.DEGREESSTORADIANS;

            double lineDistanceX = slotLength * Math.Cos(angleInRads);
            double lineDistanceY = slotLength * Math.Sin(angleInRads);
            Pair length = new Pair((lineDistanceX), (lineDistanceY));

            // The far end is the start plus the axis vector, so this outline also ends exactly at
            // the two centres.
            Pair trailHole = leadHole + length;

            double halfSlotHeight = slotHeight;
            double incrementX = roundingRadius;
            double incrementY = halfSlotHeight;

            // Each corner is cut back by roundingRadius. A and B lie on the top edge, one radius
            // in from each end; the negative along-axis offset moves B back toward the lead. C and
            // D lie on the end edges one radius down, E and F one radius up from the bottom, and G
            // and H on the bottom edge. Example: lead (0,0), angle 0, length 20, height 3 and
            // radius 1 give A (1,3), B (19,3), C (0,2), D (20,2), E (0,-2), F (20,-2), G (1,-3), H
            // (19,-3).
            Pair A = PointOnSlot(leadHole, incrementX, incrementY, angleInRads);
            Pair B = PointOnSlot(trailHole, -incrementX, incrementY, angleInRads);

            incrementX = 0;
            incrementY = halfSlotHeight - roundingRadius;
            Pair C = PointOnSlot(leadHole, incrementX, incrementY, angleInRads);
            Pair D = PointOnSlot(trailHole, incrementX, incrementY, angleInRads);

            incrementX = 0;
            incrementY = -(halfSlotHeight) + roundingRadius;
            Pair E = PointOnSlot(leadHole, incrementX, incrementY, angleInRads);
            Pair F = PointOnSlot(trailHole, incrementX, incrementY, angleInRads);

            incrementX = roundingRadius;
            incrementY = -halfSlotHeight;
            Pair G = PointOnSlot(leadHole, incrementX, incrementY, angleInRads);
            Pair H = PointOnSlot(trailHole, -incrementX, incrementY, angleInRads);

            // Arcs and lines alternate around the outline as A–C, C–E, E–G, G–H, H–F, F–D, D–B,
            // B–A, so each segment starts at the previous segment's end point.
            Arc arc1 = new Arc(A, C, roundingRadius, true);
            squareSlotComposite.CurveList.Add(arc1);

            Line line1 = new Line(C, E);
            squareSlotComposite.CurveList.Add(line1);

            Arc arc2 = new Arc(E, G, roundingRadius, true);
            squareSlotComposite.CurveList.Add(arc2);

            Line line2 = new Line(G, H);
            squareSlotComposite.CurveList.Add(line2);

            Arc arc3 = new Arc(H, F, roundingRadius, true);
            squareSlotComposite.CurveList.Add(arc3);

            Line line3 = new Line(F, D);
            squareSlotComposite.CurveList.Add(line3);

            Arc arc4 = new Arc(D, B, roundingRadius, true);
            squareSlotComposite.CurveList.Add(arc4);

            Line line4 = new Line(B, A);
            squareSlotComposite.CurveList.Add(line4);

            return squareSlotComposite;
        }

        /// <summary>
        /// The PointOnSlot.
        /// </summary>
        /// <param name="startPoint">The startPoint<see cref="Pair"/>.</param>
        /// <param name="incrementInX">The incrementInX<see cref="double"/>.</param>
        /// <param name="incrementInY">The incrementInY<see cref="double"/>.</param>
        /// <param name="angle">The angle<see cref="double"/>.</param>
        /// <returns>The <see cref="Pair"/>.</returns>
        private static Pair PointOnSlot(Pair startPoint, double incrementInX, double incrementInY, double angle)
        {
            // gives the increment in points we need to go to the corners of the shape
            double x = startPoint.X + (incrementInX * Math.Cos(angle)) - (incrementInY * Math.Sin(angle));
            // Together with x, this rotates the local offset by the angle: x = dx·cos − dy·sin and
            // y = dx·sin + dy·cos. Example: at an angle of 90°, the offset (1,0) moves the point
            // by (0,1).
            double y = startPoint.Y + (incrementInX * Math.Sin(angle)) + (incrementInY * Math.Cos(angle));
            return new Pair(x, y);
        }
        #endregion
    }
}
