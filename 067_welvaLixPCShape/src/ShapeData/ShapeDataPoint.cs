/*
 * Holds one X, Y, Z position as three doubles, and COM clients reach it through the
 * _ShapeDataPoint dispatch interface. The Copy overloads and the matching constructors load the
 * coordinates from another ShapeDataPoint, a Point, a Point3D, a tasShapeHomeRow or three separate
 * values. The CopyTo overloads write them out to a Point3D, a Vector3D or a Point. CoordsEqual
 * compares one named axis within a tolerance band, and IsEqual applies it to all three axes with
 * DimTolerance.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Shape.Graphics;
using ShapeDAL = welvaLix.PC.Shape.DAL;
using Media3D = welvaLix.PC.Shape.Graphics;

namespace welvaLix.PC.Shape.ShapeData
{
    /// <summary>
    /// With ClassInterfaceType.None COM clients see the members only through _ShapeDataPoint, whose
    /// GUID matches InterfaceId below.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("288FB68B-0862-4cf5-85E1-71605657940E")]
    [ComClass("288FB68B-0862-4cf5-85E1-71605657940E", "A4D7B51C-15F0-4cba-A88B-3E0889D06FEF", "5B0212C0-286F-4af1-B7EB-B004DE985030")]
    public class ShapeDataPoint : ShapeDataPoint._ShapeDataPoint
    {
        [ComVisible(true)]
        [Guid("A4D7B51C-15F0-4cba-A88B-3E0889D06FEF")]
        public interface _ShapeDataPoint
        {
            [DispId(1)]
            double X { [DispId(1)]get; [DispId(1)]set; }
            [DispId(2)]
            double Y { [DispId(2)]get; [DispId(2)] set; }
            [DispId(3)]
            double Z { [DispId(3)]get; [DispId(3)] set; }
            [DispId(4)]
            string ToString { [DispId(4)]get; }

            [DispId(5)]
            void Copy(ShapeDataPoint Other);
            [DispId(6)]
            void Copy(Point Other);
            [DispId(7)]
            void Copy(ShapeDAL.ShapeDS.tasShapeHomeRow Other);
            [DispId(8)]
            void Copy(Media3D.Point3D Other);
            [DispId(9)]
            void Copy(double OtherX, double OtherY, double OtherZ);

            [DispId(10)]
            void Clear();

            [DispId(11)]
            void CopyTo(ref Media3D.Point3D Other);
            [DispId(12)]
            void CopyTo(ref Media3D.Vector3D Other);
            [DispId(13)]
            void CopyTo(ref Point Other);

            /// <summary>
            /// The default 0.035 here is the same value as DimTolerance, which the class method
            /// uses as its default.
            /// </summary>
            [DispId(14)]
            bool CoordsEqual(ShapeDataPoint Other, string CoordToCompare, double Tolerance = 0.035);
            [DispId(15)]
            bool IsEqual(ShapeDataPoint Other);
        }

        public const string ClassId = "288FB68B-0862-4cf5-85E1-71605657940E";
        public const string InterfaceId = "A4D7B51C-15F0-4cba-A88B-3E0889D06FEF";
        public const string EventsId = "5B0212C0-286F-4af1-B7EB-B004DE985030";

        /// <summary>
        /// DimTolerance is the default band for CoordsEqual and the fixed band IsEqual uses, so two
        /// points no more than 0.035 apart on every axis count as equal.
        /// </summary>
        public const double DimTolerance = 0.035;
        public const double AngleTolerance = 0.09;

        private double m_X = new double();
        private double m_Y = new double();
        private double m_Z = new double();

        public double X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public double Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public double Z
        {
            get { return m_Z; }
            set { m_Z = value; }
        }

        /// <summary>
        /// A read-only property that hides the inherited Object.ToString method. It rounds each
        /// coordinate to two decimals with thousands grouping, using the current culture's
        /// separators. For example, X = 1234.567, Y = -2 and Z = 0.004 give "1,234.57, -2.00, 0.00"
        /// under an English culture.
        /// </summary>
        public new string ToString
        {
            get
            {
                return Strings.Format(X, "#,##0.00") +
                       ", " +
                       Strings.Format(Y, "#,##0.00") +
                       ", " +
                       Strings.Format(Z, "#,##0.00");
            }
        }

        /// <summary>
        /// Sets the instance equal to the other instance.
        /// </summary>
        /// <param name="Other"></param>
        public void Copy(ShapeDataPoint Other)
        {
            ShapeDataPoint I = Other;

            X = I.X;
            Y = I.Y;
            Z = I.Z;

            I = null;

            return;
        }

        /// <summary>
        /// Sets the instance equal to the other instance.
        /// </summary>
        /// <param name="Other"></param>
        public void Copy(Point Other)
        {
            Point I = Other;

            X = I.X;
            Y = I.Y;
            Z = I.Z;

            I = null;

            return;
        }

        public void Copy(ShapeDAL.ShapeDS.tasShapeHomeRow Other)
        {
            ShapeDAL.ShapeDS.tasShapeHomeRow I = Other;

            X = I.X;
            Y = I.Y;
            Z = I.Z;

            I = null;
        }

        public void Copy(Media3D.Point3D Other)
        {
            X = Other.X;
            Y = Other.Y;
            Z = Other.Z;
        }

        public void Copy(double OtherX, double OtherY, double OtherZ)
        {
            X = OtherX;
            Y = OtherY;
            Z = OtherZ;
        }

        public ShapeDataPoint() { }

        public ShapeDataPoint(ShapeDataPoint Other) : this()
        {
            this.Copy(Other);
        }

        public ShapeDataPoint(Point Other) : this()
        {
            this.Copy(Other);
        }

        public ShapeDataPoint(ShapeDAL.ShapeDS.tasShapeHomeRow Other) : this()
        {
            this.Copy(Other);
        }

        public ShapeDataPoint(double OtherX, double OtherY, double OtherZ) : this()
        {
            this.Copy(OtherX, OtherY, OtherZ);
        }

        /// <summary>
        /// Sets all the private fields and properties to 0.  Use this to create a start-point on a polyline.
        /// </summary>
        public void Clear()
        {
            // The default constructor already leaves all three at zero, so Clear matters only for
            // resetting a point that has been used.
            X = 0.0d;
            Y = 0.0d;
            Z = 0.0d;
        }

        public void CopyTo(ref Media3D.Point3D Other)
        {
            Other.X = X;
            Other.Y = Y;
            Other.Z = Z;
        }

        public void CopyTo(ref Media3D.Vector3D Other)
        {
            Other.X = X;
            Other.Y = Y;
            Other.Z = Z;
        }

        public void CopyTo(ref Point Other)
        {
            Point I = Other;

            I.X = X;
            I.Y = Y;
            I.Z = Z;

            I = null;
        }


        public bool CoordsEqual(ShapeDataPoint Other, string CoordToCompare, double Tolerance = DimTolerance)
        {
            bool functionReturnValue = false;
            // The axis name is upper-cased, so "x" and "X" both select X; a null name throws at
            // the ToUpper call.
            string UpperCoord = CoordToCompare.ToUpper();

            // CompareString with textCompare false is an exact binary comparison, so only the
            // single letters X, Y or Z match; any other name skips every branch and the result
            // stays false.
            if (Operators.CompareString(UpperCoord, "X", false) == 0)
            {
                // The band is inclusive at both ends. With this.X = 10.0 and Tolerance 0.035,
                // Other.X from 9.965 to 10.035 gives true and 10.04 gives false.
                if (Other.X >= (this.X - Tolerance) & Other.X <= this.X + Tolerance)
                {
                    functionReturnValue = true;
                }
                else
                {
                    functionReturnValue = false;
                }
            }
            else if (Operators.CompareString(UpperCoord, "Y", false) == 0)
            {
                if (Other.Y >= (this.Y - Tolerance) & Other.Y <= this.Y + Tolerance)
                {
                    functionReturnValue = true;
                }
                else
                {
                    functionReturnValue = false;
                }
            }
            else if (Operators.CompareString(UpperCoord, "Z", false) == 0)
            {
                if (Other.Z >= (this.Z - Tolerance) & Other.Z <= this.Z + Tolerance)
                {
                    functionReturnValue = true;
                }
                else
                {
                    functionReturnValue = false;
                }
            }

            return functionReturnValue;
        }

        public bool IsEqual(ShapeDataPoint Other)
        {
            // Returns false at the first axis outside DimTolerance. The test is not transitive:
            // with X values 0, 0.03 and 0.06, the first two and the last two are equal, but the
            // first and third are not.
            if (this.CoordsEqual(Other, "X", DimTolerance) == false)
            {
                return false;
            }

            if (this.CoordsEqual(Other, "Y", DimTolerance) == false)
            {
                return false;
            }

            if (this.CoordsEqual(Other, "Z", DimTolerance) == false)
            {
                return false;
            }

            return true;
        }
    }
}
