/*
 * Holds the home point of a shape as a ShapeDS home row paired with a Point, keeping the row's X,
 * Y and Z in step with the point. Coordinate edits made on the Point are written to the row by the
 * PointUpdated handler. Assigning the Point property writes the row directly and then copies into
 * the existing point. New instances start a fresh row with shape key -1, bind to an existing row
 * and load its coordinates, or copy another home's key and coordinates into a fresh row.
 */
using System;
using welvaLix.PC.Framework;
using System.Runtime.InteropServices;
using welvaLix.PC.Shape.Graphics;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape {

    //
    // Class that has the Home related data to the shape
    //
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass("40890E8D-63F3-44bc-99B7-F4AFFD17D205", "920CE59D-7D76-4fbc-BADA-E0C138B00947", "58CB3B68-0A1D-48b8-99D4-77A0DA60994A")]
    //// The GUID of the COM Object itself
    [Guid("40890E8D-63F3-44bc-99B7-F4AFFD17D205")]
    public class ShapeHome : ShapeHome._ShapeHome {
        //// These must be this way, they cannot be declared as user's variables
        public const string ClassId = "40890E8D-63F3-44bc-99B7-F4AFFD17D205";
        public const string InterfaceId = "920CE59D-7D76-4fbc-BADA-E0C138B00947";
        public const string EventsId = "58CB3B68-0A1D-48b8-99D4-77A0DA60994A";

        //// Internal variables
        int intShpNameKey;
        DAL.ShapeDS.tasShapeHomeRow m_ShapeHomeData;
        private Point _ptHome;

        //// Gets and sets the home point kept in sync with the data row
        private Point ptHome {
            get { return _ptHome; }
            // Moves the PointUpdated hook from the old point to the new one, so only the current
            // point writes into the row.
            set {
                if (_ptHome != null)
                    ptHome.PointUpdated -= OnPointUpdated;
                _ptHome = value;
                if (_ptHome != null)
                    ptHome.PointUpdated += OnPointUpdated;
            }
        }

        //
        // Internal properties
        //
        protected internal DAL.ShapeDS.tasShapeHomeRow ShapeHomeDataRow {
            get { return m_ShapeHomeData; }
            set { m_ShapeHomeData = value; }
        }

        //// Functions used to make sure the DataTables are in sync with the changes from ptHome
        void OnPointUpdated(object sender, PointUpdatedEventArgs e) {
            // Writes just the coordinate named by the event; any other name is ignored.
            switch (e.CoordName) {
                case "X":
                    m_ShapeHomeData.X = ptHome.X;
                    break;
                case "Y":
                    m_ShapeHomeData.Y = ptHome.Y;
                    break;
                case "Z":
                    m_ShapeHomeData.Z = ptHome.Z;
                    break;
            }
        }

        //
        // Properties
        //
        public int ShpNameKey {
            get { return m_ShapeHomeData.ShpNameKey; }
            set { m_ShapeHomeData.ShpNameKey = value; }
        }

        public Point Point {
            get { return ptHome; }
            set {
                // The row is written from value before the copy. Copy keeps the same point object,
                // so references returned earlier by Point stay current.
                m_ShapeHomeData.X = value.X;
                m_ShapeHomeData.Y = value.Y;
                m_ShapeHomeData.Z = value.Z;
                ptHome.Copy(value);
            }
        }

        //
        // Constructors
        //
        public ShapeHome() {
            ptHome = new Point();
            DAL.ShapeDS.tasShapeHomeDataTable objHomeData = new DAL.ShapeDS.tasShapeHomeDataTable();
            m_ShapeHomeData = objHomeData.NewtasShapeHomeRow();
            // A fresh home starts with shape key -1 instead of whatever default the new row
            // carries.
            m_ShapeHomeData.ShpNameKey = -1;
            // Replaces the point made above; the setter unhooks the earlier one, so only this
            // point is tied to the row.
            ptHome = new Point();
            objHomeData.Dispose();
        }

        public ShapeHome(DAL.ShapeDS.tasShapeHomeRow ShapeHome) {
            ptHome = new Point();
            // The row is bound before the coordinates are loaded because any PointUpdated raised
            // below writes into m_ShapeHomeData.
            m_ShapeHomeData = ShapeHome;
            DAL.ShapeDS.tasShapeHomeRow objShapeHome = ShapeHome;
            ptHome.X = objShapeHome.X;
            ptHome.Y = objShapeHome.Y;
            ptHome.Z = objShapeHome.Z;
            objShapeHome = null;
        }

        public ShapeHome(ShapeHome objShapeHome) {
            ptHome = new Point();
            DAL.ShapeDS.tasShapeHomeDataTable objHomeData = new DAL.ShapeDS.tasShapeHomeDataTable();
            m_ShapeHomeData = objHomeData.NewtasShapeHomeRow();
            
            ShapeHome shpShapeHome = objShapeHome;
            ShpNameKey = shpShapeHome.ShpNameKey;
            // The new row gets these coordinates only through OnPointUpdated, if the point raises
            // it for these assignments; ShpNameKey above is written to the row directly.
            ptHome.X = shpShapeHome.Point.X;
            ptHome.Y = shpShapeHome.Point.Y;
            ptHome.Z = shpShapeHome.Point.Z;
            shpShapeHome = null;
            objHomeData.Dispose();
        }

        //
        // Interface for the COM Visible elements
        //
        [ComVisible(true)]
        [Guid("920CE59D-7D76-4fbc-BADA-E0C138B00947")]
        public interface _ShapeHome {
            /// <summary>
            /// Late-bound COM callers reach these members by dispatch ID, so the IDs must stay
            /// stable.
            /// </summary>
            [DispId(1)]
            int ShpNameKey { [DispId(1)]get; [DispId(1)]set; }

            [DispId(2)]
            Point Point { [DispId(2)]get; [DispId(2)]set; }
        }
    }
}
