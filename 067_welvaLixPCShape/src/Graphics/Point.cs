/*
 * Holds a mutable 3D coordinate whose X, Y and Z setters each raise PointUpdated with the axis
 * name and new value, so every method here that changes the point reports each axis as a separate
 * event. Getters pass the stored value through Convert.SymArith, and the other methods read and
 * write coordinates through the properties rather than the fields. Equality compares coordinates
 * rounded to 8 decimal places, and the hash is built from the same rounded values. COM clients
 * reach the class through the _Point dispatch interface and receive events through __Point.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.Graphics
{
    /// <summary>
    /// ClassInterfaceType.None stops an automatic class interface from being generated, so COM
    /// clients use the implemented _Point interface, and ComSourceInterfaces names __Point as the
    /// event interface.
    /// </summary>
    [Guid("18CE79BB-FD8A-41fd-8ADD-6C6C362FA319"), ComSourceInterfaces(typeof(Point.__Point)), ComClass(Point.ClassId, Point.InterfaceId, Point.EventsId), ClassInterface(ClassInterfaceType.None)]
    public class Point :  Point._Point
    {
        #region "COM GUIDs"
        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "18CE79BB-FD8A-41fd-8ADD-6C6C362FA319";
        public const string InterfaceId = "B4D720D8-3269-49c6-81E8-F0A2EB63A26E";
        public const string EventsId = "C5E75F3A-1B4F-4499-931F-34EB3AD680DA";
        #endregion

        #region "additional class members"
        /// <summary>
        /// Handlers receive the point itself as Sender and an args object built from the axis name
        /// and its new value.
        /// </summary>
        public delegate void PointUpdatedEventHandler(object Sender, PointUpdatedEventArgs e);
        #endregion

        /// <summary>
        /// Only the property setters write these fields, which keeps the PointUpdated notifications
        /// complete.
        /// </summary>
        private double dX;
        private double dY;
        private double dZ;
        //Declaring external events
        public event PointUpdatedEventHandler PointUpdated;

        public double X
        {
            get
            {
                // Reads go through Convert.SymArith rather than returning the field directly; Y
                // and Z do the same.
                return Convert.SymArith(dX);
            }
            set
            {
                // The field is written before the event is raised, so a handler that reads X sees
                // the new value; the event fires on every assignment, even when the value is
                // unchanged.
                dX = value;
                if (PointUpdated != null)
                {
                    PointUpdated(this, new PointUpdatedEventArgs("X", dX));
                }
            }
        }

        public double Y
        {
            get
            {
                return Convert.SymArith(dY);
            }
            set
            {
                dY = value;
                if (PointUpdated != null)
                {
                    PointUpdated(this, new PointUpdatedEventArgs("Y", dY));
                }
            }
        }

        public double Z
        {
            get
            {
                return Convert.SymArith(dZ);
            }
            set
            {
                dZ = value;
                if (PointUpdated != null)
                {
                    PointUpdated(this, new PointUpdatedEventArgs("Z", dZ));
                }
            }
        }

        #region "overridden functions"
        /// <summary>
        /// Formats as "Point = (X, Y, Z)", e.g. "Point = (1, 2.5, 0)"; StringBuilder.Append(double)
        /// uses the current culture, so the decimal separator can vary.
        /// </summary>
        public override string ToString()
        {
            var tempLoopVar_str = new System.Text.StringBuilder();
            tempLoopVar_str.Append("Point = (");
            tempLoopVar_str.Append(X);
            tempLoopVar_str.Append(", ");
            tempLoopVar_str.Append(Y);
            tempLoopVar_str.Append(", ");
            tempLoopVar_str.Append(Z);
            tempLoopVar_str.Append(")");
            return tempLoopVar_str.ToString();
        }

        public override bool Equals(object obj)
        {

            // The GetType comparison requires the exact same runtime type, so a subclass instance
            // never equals a plain Point.
            if (obj == null || GetType() != obj.GetType())
                return false;

            Point comparisonPoint = (Point)obj;

            // Each axis is compared after rounding to 8 decimals away from zero: 1.000000004 and
            // 1.0 both become 1.00000000 and match, while 1.000000006 becomes 1.00000001 and does
            // not.
            if (Math.Round(comparisonPoint.X, 8, MidpointRounding.AwayFromZero) != Math.Round(X, 8, MidpointRounding.AwayFromZero))
                return false;

            if (Math.Round(comparisonPoint.Y, 8, MidpointRounding.AwayFromZero) != Math.Round(Y, 8, MidpointRounding.AwayFromZero))
                return false;

            if (Math.Round(comparisonPoint.Z, 8, MidpointRounding.AwayFromZero) != Math.Round(Z, 8, MidpointRounding.AwayFromZero))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Rounds to 8 decimals as Equals does, then to the nearest integer with Math.Round's
            // default to-even rule, so points that Equals treats as equal get the same hash; e.g.
            // (1.2, 3.7, 2.0) gives 1, 4 and 2, and a hash of 1 ^ 4 ^ 2 = 7.
            int A = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Math.Round(Math.Round(X, 8, MidpointRounding.AwayFromZero)));
            int B = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Math.Round(Math.Round(Y, 8, MidpointRounding.AwayFromZero)));
            int C = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Math.Round(Math.Round(Z, 8, MidpointRounding.AwayFromZero)));
            int functionReturnValue = 0;


            try
            {
                // XOR ignores axis order, so (1, 2, 3) and (3, 2, 1) share a hash.
                functionReturnValue = A ^ B ^ C;
            }
            catch
            {
                functionReturnValue = 0;
            }

            return functionReturnValue;
        }
        #endregion


        /// <summary>
        /// Copies an existing point into this one.
        /// </summary>
        public void Copy(Point oPt)
        {
            // Goes through the setters, so PointUpdated fires once per axis; a null oPt throws
            // NullReferenceException before anything changes.
            this.X = oPt.X;
            this.Y = oPt.Y;
            this.Z = oPt.Z;
        }

        /// <summary>
        /// Clears a point
        /// </summary>
        public void Clear()
        {
            X = 0;
            Y = 0;
            Z = 0;
        }

        /// <summary>
        /// Gets coordinates into the referenced variables.
        /// </summary>
        public void GetCoordinates(ref double doX, ref double doY, ref double doZ)
        {
            doX = this.X;
            doY = this.Y;
            doZ = this.Z;
        }

        /// <summary>
        /// Scales the point by dScale
        /// </summary>
        public void Scale(double dScale)
        {
            // An OverflowException raised while scaling is swallowed, and any axes already updated
            // keep their new values.
            try
            {

                // An axis equal to exactly 9999 is left unscaled and the others are multiplied
                // independently, e.g. (2, 9999, 3) scaled by 10 becomes (20, 9999, 30).
                if (this.X != 9999)
                {
                    this.X = this.X * dScale;
                }
                if (this.Y != 9999)
                {
                    this.Y = this.Y * dScale;
                }
                if (this.Z != 9999)
                {
                    this.Z = this.Z * dScale;
                }
            }
            catch (OverflowException E)
            {
            }
        }
        /// <summary>
        /// This function returns the magnitude of the point.
        /// </summary>
        protected internal double Magnitude()
        {
            // Starts at 0 so that 0 is returned if an OverflowException is caught; otherwise it
            // holds the Euclidean length, e.g. 5 for (3, 4, 0).
            double dblMagnitude = 0;
            try
            {


                dblMagnitude = Convert.Sqrt(this.X * this.X + this.Y * this.Y + this.Z * this.Z);
            }
            catch (OverflowException E)
            {
            }
            return dblMagnitude;
        }

        /// <summary>
        /// Converts a point into a unit vector by dividing all the points by the magnitude.
        /// </summary>
        protected internal void ConvertToUnitVector()
        {
            // The magnitude is captured once before any axis changes, so all three divisions use
            // the same divisor, and a zero vector is left as it is instead of being divided by
            // zero; e.g. (3, 4, 0) becomes (0.6, 0.8, 0).
            double dblMagnitude = Magnitude();
            if (dblMagnitude != 0)
            {
                this.X = this.X / dblMagnitude;
                this.Y = this.Y / dblMagnitude;
                this.Z = this.Z / dblMagnitude;
            }
        }

        /// <summary>
        /// Scales the point to the specified length
        /// </summary>
        protected internal void ScaleToLength(double Lgth)
        {
            // Normalising before scaling makes the resulting length Lgth, e.g. (3, 4, 0) with Lgth
            // 10 becomes (0.6, 0.8, 0) and then (6, 8, 0); a zero vector stays zero.
            ConvertToUnitVector();
            Scale(Lgth);
        }

        /// <summary>
        /// Adds two points together and asigns them to this point
        /// </summary>
        protected internal void Plus(Point InPoint)
        {
            this.X = this.X + InPoint.X;
            this.Y = this.Y + InPoint.Y;
            this.Z = this.Z + InPoint.Z;
        }

        /// <summary>
        /// Subtracts two points together and asigns them to this point
        /// </summary>
        protected internal void Minus(Point InPoint)
        {
            // Because each axis reads both operands before assigning, p.Minus(p) yields the
            // origin.
            this.X = this.X - InPoint.X;
            this.Y = this.Y - InPoint.Y;
            this.Z = this.Z - InPoint.Z;
        }

        /// <summary>
        /// Rotates a 3D point by anglex the given plane.
        /// </summary>
        protected internal void Rotate(double Angle, string Plane)
        {
            // Results go into these temporaries so every formula reads the original X, Y and Z;
            // assigning the properties directly would feed an already rotated X into the Y
            // formula.
            double dblX = 0;
            double dblY = 0;
            double dblZ = 0;

            if (Angle == 0)
            {
                return;
            }

            // Negative angles are shifted into the positive range, e.g. -90 becomes 270, which
            // describes the same rotation.
            if (Angle < 0)
            {
                Angle = 360 + Angle;
            }

            // Math.Cos and Math.Sin take radians, so the degree value is converted before the
            // switch.
            Angle = Convert.DegreesToRadians(Angle);

            // Strings.UCase makes the plane name case-insensitive, so "xy" selects the XY case.
            switch (Strings.UCase(Plane))
            {
                case "YZ":
                    dblX = X;
                    dblY = Y * Math.Cos(Angle) - Z * Math.Sin(Angle);
                    dblZ = Y * Math.Sin(Angle) + Z * Math.Cos(Angle);
                    break;
                case "XZ":
                    dblX = X * Math.Cos(Angle) + Z * Math.Sin(Angle);
                    dblY = Y;
                    dblZ = -(X * Math.Sin(Angle)) + Z * Math.Cos(Angle);
                    break;
                case "XY":
                    // Rotation about the axis normal to the plane; e.g. rotating (1, 0, 0) by 90
                    // in XY gives approximately (0, 1, 0).
                    dblX = X * Math.Cos(Angle) - Y * Math.Sin(Angle);
                    dblY = X * Math.Sin(Angle) + Y * Math.Cos(Angle);
                    dblZ = Z;
                    break;
            }

            // All three axes are written even when one is unchanged, so each rotation raises three
            // PointUpdated events.
            this.X = dblX;
            this.Y = dblY;
            this.Z = dblZ;
        }

        #region "constructor"

        public Point()
        {
            X = 0;
            Y = 0;
            Z = 0;
        }

        public Point(double initX, double initY, double initZ)
        {
            X = initX;
            Y = initY;
            Z = initZ;
        }

        /// <summary>
        /// Copies InPoint's getter values through the three-argument constructor; a null InPoint
        /// throws NullReferenceException.
        /// </summary>
        public Point(Point InPoint) : this(InPoint.X, InPoint.Y, InPoint.Z)
        {




        }
        #endregion
        #region "interfaces"


        /// <summary>
        /// The COM IDispatch interface is used by classic COM containers
        /// </summary>
        [Guid("B4D720D8-3269-49c6-81E8-F0A2EB63A26E"), ComVisible(true)]
        public interface _Point
        {

            /// <summary>
            /// The DispIds fix the IDispatch member numbers COM clients bind to; the protected
            /// internal arithmetic and rotation methods have no entry, so COM clients cannot call
            /// them.
            /// </summary>
            [DispId(1)]
            double X { get; set; }

            [DispId(2)]
            double Y { get; set; }

            [DispId(3)]
            double Z { get; set; }

            [DispId(4)]
            string ToString();

            [DispId(5)]
            bool Equals(object obj);

            [DispId(6)]
            int GetHashCode();

            [DispId(7)]
            void Copy(Point oPt);

            [DispId(8)]
            void Clear();

            [DispId(9)]
            void GetCoordinates(ref double doX, ref double doY, ref double doZ);

            [DispId(10)]
            void Scale(double dScale);
        }

        /// <summary>
        /// Its PointUpdated method matches the event's name and delegate signature, which lets COM
        /// sinks receive the same notifications as .NET handlers.
        /// </summary>
        [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("C5E75F3A-1B4F-4499-931F-34EB3AD680DA")]
        public interface __Point
        {
            [DispId(1)]
            void PointUpdated(object Sender, PointUpdatedEventArgs e);
        }
        #endregion
    }
}
