/*
 * Wraps one shape coordinate row of the ShapeDS data set. It exposes the row's shape key, leg name
 * and coordinate type directly, and its X, Y and Z through a Point object. Scalar properties write
 * straight into row columns, while coordinate changes made on the current Point reach the row
 * through its PointUpdated event. The constructors start a fresh row from a temporary table, bind
 * to an existing row and load its coordinates, or copy another ShapeCoordinate's values into a
 * fresh row.
 */
using System;
using welvaLix.PC.Shape.Graphics;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape {
    //
    // Class that has the data for a single point relative to a shape
    //
    [ComClass("BB62372C-820A-4513-9F75-DF6336109E6F", "D73060A5-2AC1-4e66-9E67-42E3901D2FF0", "EE0DA63D-D53B-458b-87CA-EAE19BD40B45")]
    [ClassInterface(ClassInterfaceType.None)]
    //// The GUID of the COM Object itself
    [Guid("BB62372C-820A-4513-9F75-DF6336109E6F")]
    public class ShapeCoordinate : ShapeCoordinate._ShapeCoordinate {
        //// These must be this way, they cannot be declared as user's variables
        public const string ClassId = "BB62372C-820A-4513-9F75-DF6336109E6F";
        public const string InterfaceId = "D73060A5-2AC1-4e66-9E67-42E3901D2FF0";
        public const string EventsId = "EE0DA63D-D53B-458b-87CA-EAE19BD40B45";

        //// Internal variables
        DAL.ShapeDS.tasShapeCoordRow m_ShapeCoordDataRow;
        /// <summary>
        /// Kept apart from the row so that changes made through the returned Point can be written
        /// back to it.
        /// </summary>
        private Point _ptPoint;

        //// Gets and sets the point kept in sync with the data row
        Point ptPoint {
            get { return _ptPoint; }
            // Unhooks OnPointUpdated from the old point before the swap, so a replaced point can
            // no longer write into this row, then hooks the new one.
            set {
                if (_ptPoint != null)
                    ptPoint.PointUpdated -= OnPointUpdated;
                _ptPoint = value;
                if (_ptPoint != null)
                    ptPoint.PointUpdated += OnPointUpdated;
            }
        }

        //// Functions used to make sure the DataTables are in sync with the changes from ptPoint
        void OnPointUpdated(object sender, PointUpdatedEventArgs e) {
            // Copies only the named coordinate from the point into the row; a CoordName other than
            // "X", "Y" or "Z" changes nothing.
            switch (e.CoordName) {
                case "X":
                    m_ShapeCoordDataRow.X = ptPoint.X;
                    break;
                case "Y":
                    m_ShapeCoordDataRow.Y = ptPoint.Y;
                    break;
                case "Z":
                    m_ShapeCoordDataRow.Z = ptPoint.Z;
                    break;
            }
        }

        //
        // Properties
        //
        public int ShpNameKey {
            get { return m_ShapeCoordDataRow.ShpNameKey; }
            set { m_ShapeCoordDataRow.ShpNameKey = value; }
        }

        public string LegName {
            get { return m_ShapeCoordDataRow.LegName; }
            set { m_ShapeCoordDataRow.LegName = value; }
        }

        public string CoordType {
            get { return m_ShapeCoordDataRow.CoordType; }
            set { m_ShapeCoordDataRow.CoordType = value; }
        }

        public Point Point {
            get { return ptPoint; }
            set {
                // Copies into the existing point instead of replacing it, so earlier references to
                // Point see the new values and the event hook stays in place. The row is then
                // written explicitly for all three axes.
                ptPoint.Copy(value);
                m_ShapeCoordDataRow.X = ptPoint.X;
                m_ShapeCoordDataRow.Y = ptPoint.Y;
                m_ShapeCoordDataRow.Z = ptPoint.Z;
            }
        }
        
        //
        // Internal properties
        //
        protected internal DAL.ShapeDS.tasShapeCoordRow ShapeCoordRow {
            get { return m_ShapeCoordDataRow; }
            // Swaps only the backing row; the point keeps its current coordinates until they are
            // changed again.
            set { m_ShapeCoordDataRow = value; }
        }
        
        //
        // Methods
        //
        public override string ToString() {
            // For example, leg "A" and type "End" give "Leg: A, Type: End, " followed by the
            // point's own text.
            return String.Format("Leg: {0}, Type: {1}, {2}", LegName, CoordType, Point.ToString());
        }

        //
        // Constructors
        //
        public ShapeCoordinate() {
            ptPoint = new Point();
            DAL.ShapeDS.tasShapeCoordDataTable objShapeCoordData = new DAL.ShapeDS.tasShapeCoordDataTable();
            // The row comes from a temporary table that is disposed right after; the row is not
            // added to that table here.
            m_ShapeCoordDataRow = objShapeCoordData.NewtasShapeCoordRow();
            objShapeCoordData.Dispose();
        }

        public ShapeCoordinate(DAL.ShapeDS.tasShapeCoordRow ShapeCoord) {
            ptPoint = new Point();
            // The row is assigned before the coordinates are loaded, because any PointUpdated
            // raised by these assignments is handled by writing into m_ShapeCoordDataRow.
            m_ShapeCoordDataRow = ShapeCoord;
            Point.X = ShapeCoord.X;
            Point.Y = ShapeCoord.Y;
            Point.Z = ShapeCoord.Z;
        }

        public ShapeCoordinate(ShapeCoordinate CoordInfo) {
            ptPoint = new Point();
            DAL.ShapeDS.tasShapeCoordDataTable objShapeCoordData = new DAL.ShapeDS.tasShapeCoordDataTable();
            m_ShapeCoordDataRow = objShapeCoordData.NewtasShapeCoordRow();
            
            ShapeCoordinate objShapeCoordinate = CoordInfo;
            ShpNameKey = objShapeCoordinate.ShpNameKey;
            LegName = objShapeCoordinate.LegName;
            CoordType = objShapeCoordinate.CoordType;
            // Unlike the Point setter, these lines reach the new row's X, Y and Z only through
            // PointUpdated, if the point raises it.
            Point.X = objShapeCoordinate.Point.X;
            Point.Y = objShapeCoordinate.Point.Y;
            Point.Z = objShapeCoordinate.Point.Z;
            objShapeCoordinate = null;
            objShapeCoordData.Dispose();
        }


        //
        // Interface for the COM Visible elements
        //
        [ComVisible(true)]
        [Guid("D73060A5-2AC1-4e66-9E67-42E3901D2FF0")]
        public interface _ShapeCoordinate {
            [DispId(1)]
            int ShpNameKey { [DispId(1)]get; [DispId(1)]set; }

            [DispId(2)]
            string LegName { [DispId(2)]get; [DispId(2)]set; }

            [DispId(3)]
            string CoordType { [DispId(3)]get; [DispId(3)]set; }

            [DispId(4)]
            Point Point { [DispId(4)]get; [DispId(4)]set; }

            [DispId(5)]
            string ToString();
        }
    }
}
