/*
 * Defines the transforms a compound section can queue for one part group: rotation about the
 * origin, translation, and reflection across a line. Each DoOperation walks every part in the
 * group and, for each part, its outer construction points and those of every opening, overwriting
 * X and Y in place. The base class does nothing in either method, and each subclass's
 * UndoOperation only calls the base.
 */
using System;

namespace Bentley.Structural.PropertyCatalog.Client.Sections
{
    internal class SpcOperation
    {
        private SpcOperationType _opType;

        public virtual void DoOperation(SCPartGroup grp)
        {
        }

        public virtual void UndoOperation(SCPartGroup grp)
        {
        }

        public SpcOperationType OperationType
        {
            get
            {
                return _opType;
            }
        }

        public SpcOperation(SpcOperationType opType)
        {
            _opType = opType;
        }
    }

    internal class SCRotation : SpcOperation
    {
        private double angleInDegree;

        public SCRotation(double degree):base(SpcOperationType.Rotate)
        {
            angleInDegree = degree;
        }

        public override void DoOperation(SCPartGroup grp)
        {
             
            foreach (SpcPart part in grp.Parts)
            {
                // Degrees to radians: 90 gives π/2. The value depends only on the angle, so every
                // part gets the same result.
                double Cval = (angleInDegree/180)*Math.PI;
                foreach (SpcConstructionPoint p in part.ConstructionBoundary)
                {
                    // Counter-clockwise rotation about (0, 0): at 90 degrees the point (1, 0)
                    // becomes (0, 1). Both new coordinates are computed before either is written
                    // back, because v needs the old X.
                    double u = Math.Cos(Cval) * p.X - Math.Sin(Cval) * p.Y;
                    double v = Math.Sin(Cval) * p.X + Math.Cos(Cval) * p.Y;
                    p.X = u;
                    p.Y = v;
                }
                if (part.Openings.Count > 0)
                {
                    foreach (SpcPart o in part.Openings.Values)
                    {
                        foreach (SpcConstructionPoint p in o.ConstructionBoundary)
                        {
                            double u = Math.Cos(Cval) * p.X - Math.Sin(Cval) * p.Y;
                            double v = Math.Sin(Cval) * p.X + Math.Cos(Cval) * p.Y;
                            p.X = u;
                            p.Y = v;
                        }
                    }
                }
            }
        }

        public override void UndoOperation(SCPartGroup grp)
        {
             base.UndoOperation(grp);
        }
    }

    internal class SCTranslation : SpcOperation
    {
        private double _shiftX;
        private double _shiftY;

        public SCTranslation(double x, double y):base(SpcOperationType.Translate)
        {
            this._shiftX = x;
            this._shiftY = y;
        }

        public override void DoOperation(SCPartGroup grp)
        {
             
            foreach (SpcPart part in grp.Parts)
            {
                foreach (SpcConstructionPoint p in part.ConstructionBoundary)
                {
                    // The offsets are added to the group's current coordinates, so a move queued
                    // after a rotation shifts the already rotated points.
                    p.X += _shiftX;
                    p.Y += _shiftY;
                }
                if (part.Openings.Count > 0)
                {
                    foreach (SpcPart o in part.Openings.Values)
                    {
                        foreach (SpcConstructionPoint p in o.ConstructionBoundary)
                        {
                            p.X += _shiftX;
                            p.Y += _shiftY;
                        }
                    }
                }
            }
        }

        public override void UndoOperation(SCPartGroup grp)
        {
            base.UndoOperation(grp);
        }
    }

    internal class SCMirror : SpcOperation
    {
        private Point2D _axisStart;
        private Point2D _axisEnd;

        public SCMirror(double x1, double y1, double x2, double y2):base(SpcOperationType.Mirror)
        {
            this._axisStart.X = x1;
            this._axisStart.Y = y1;
            this._axisEnd.X = x2;
            this._axisEnd.Y = y2;
        }

        public override void DoOperation(SCPartGroup grp)
        {
            
            foreach (SpcPart part in grp.Parts)
            {
                foreach (SpcConstructionPoint p in part.ConstructionBoundary)
                {
                    // A non-vertical axis is written as a2·x + y = c1, with a2 the negated slope,
                    // and the point is reflected with the usual formula for a line a·x + b·y = c.
                    // Example: axis (0, 0) to (1, 1) gives a2 = -1 and c1 = 0. For the point (2,
                    // 0) the factor is 2, so X = 2 - 2 = 0 and Y = 0 + 2 = 2, giving (0, 2).
                    if (((this._axisEnd.X - this._axisStart.X) != 0))
                    {
                        double a1=0, b1=0,c1=0, a2=0, b2=0,Y=0,X=0;
                        a1 = this._axisEnd.Y - this._axisStart.Y;
                        b1 = this._axisEnd.X - this._axisStart.X;
                         
                        a2=-1*(a1/b1);
                        b2 = 1;
                        c1 = this._axisStart.Y + (a2 * this._axisStart.X);
                        // Y first holds the reflection factor and is then reused for the new y
                        // coordinate once X has been computed from it.
                        Y = 2 * (c1 - ((p.X * a2) + (p.Y * b2))) / (Math.Pow(a2, 2) + Math.Pow(b2, 2));

                        X = p.X + (a2 * Y);
                        Y = p.Y + (b2 * Y);

                        // The results are cast to float, so reflected coordinates carry single
                        // precision.
                        p.X = (float)X;
                        p.Y = (float)Y;
                    }
                    else
                    {
                        // An axis with equal x values, which includes two identical axis points,
                        // reflects about x = x1: the axis x = 3 maps (5, 1) to (1, 1), and y is
                        // unchanged.
                        p.X = ((2 * this._axisStart.X) - p.X);
                        p.Y = (p.Y);
                    }
                }
                if (part.Openings.Count > 0)
                {
                    foreach (SpcPart o in part.Openings.Values)
                    {
                        foreach (SpcConstructionPoint p in o.ConstructionBoundary)
                        {
                            // Opening points get the same reflection as the outer boundary.
                            if (((this._axisEnd.X - this._axisStart.X) != 0))
                            {
                                double a1=0, b1=0,c1=0, a2=0, b2=0,Y=0,X=0;
                                a1 = this._axisEnd.Y - this._axisStart.Y;
                                b1 = this._axisEnd.X - this._axisStart.X;

                                a2=-1*(a1/b1);
                                b2 = 1;
                                c1 = this._axisStart.Y + (a2 * this._axisStart.X);
                                Y = 2 * (c1 - ((p.X * a2) + (p.Y * b2))) / (Math.Pow(a2, 2) + Math.Pow(b2, 2));

                                X = p.X + (a2 * Y);
                                Y = p.Y + (b2 * Y);

                                p.X = (float)X;
                                p.Y = (float)Y;
                            }
                            else
                            {
                                p.X = ((2 * this._axisStart.X) - p.X);
                                p.Y = (p.Y);
                            }
                        }
                    }
                }
            }
        }

        public override void UndoOperation(SCPartGroup grp)
        {
            base.UndoOperation(grp);
        }
    }
}
