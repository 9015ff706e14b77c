/*
 * Holds one shape coordinate: a shape name key, a leg name, a coordinate type and an X/Y/Z point.
 * COM clients reach it through the _ShapeDataCoord dispatch interface. Values come in through the
 * Copy overloads, from another ShapeDataCoord, a ShapeCoordinate or a tasShapeCoordRow of the
 * ShapeDS dataset. The copying constructors call those overloads after the default constructor has
 * created the point. Save goes the other way and turns the object into a new row of that dataset's
 * tasShapeCoord table. The point belongs to this object: copies fill it value by value and never
 * share the source's point.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using ShapeDAL = welvaLix.PC.Shape.DAL;

namespace welvaLix.PC.Shape.ShapeData
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients see the members
    /// only through _ShapeDataCoord; the ComClass GUIDs match the ClassId, InterfaceId and EventsId
    /// constants below.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1B364A19-AC75-440b-9762-44D68CB01A41")]
    [ComClass("1B364A19-AC75-440b-9762-44D68CB01A41", "7C173174-271B-48e0-B9EC-15B670B6680A", "449E880E-9661-4a70-B290-289339E360F4")]
    public class ShapeDataCoord : ShapeDataCoord._ShapeDataCoord, IDisposable
    {
        [ComVisible(true)]
        [Guid("7C173174-271B-48e0-B9EC-15B670B6680A")]
        public interface _ShapeDataCoord
        {
            [DispId(1)]
            void Dispose();
            [DispId(2)]
            int ShpNameKey { [DispId(2)]get; [DispId(2)]set; }
            [DispId(3)]
            string LegName { [DispId(3)]get; [DispId(3)]set; }
            [DispId(4)]
            string CoordType { [DispId(4)]get; [DispId(4)]set; }
            [DispId(5)]
            ShapeDataPoint Point { [DispId(5)]get; [DispId(5)]set; }

            [DispId(6)]
            void Copy(ShapeDataCoord Other);
            [DispId(7)]
            void Copy(ShapeCoordinate Other);
            [DispId(8)]
            void Copy(ShapeDAL.ShapeDS.tasShapeCoordRow Other);

            [DispId(9)]
            void Save(ShapeDAL.ShapeDS ShapeDataSet);
        }

        public const string ClassId = "1B364A19-AC75-440b-9762-44D68CB01A41";
        public const string InterfaceId = "7C173174-271B-48e0-B9EC-15B670B6680A";
        public const string EventsId = "449E880E-9661-4a70-B290-289339E360F4";

        #region " IDisposable Support "
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) below.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void _ShapeDataCoord.Dispose()
        {
            this.Dispose();
        }

        void IDisposable.Dispose()
        {
            this.Dispose();
        }
        #endregion

        private int m_ShpNameKey = new int();
        private string m_LegName;
        private string m_CoordType;
        private ShapeDataPoint m_Point = null;

        private bool disposedValue;

        /// <summary>
        /// Disposing only drops the reference to the point, and disposedValue is set even when
        /// disposing is false, so any later call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.m_Point = null;
                }
            }
            this.disposedValue = true;
        }

        public int ShpNameKey
        {
            get { return m_ShpNameKey; }
            set { m_ShpNameKey = value; }
        }

        public string LegName
        {
            get { return m_LegName; }
            set { m_LegName = value; }
        }

        public string CoordType
        {
            get { return m_CoordType; }
            set { m_CoordType = value; }
        }

        public ShapeDataPoint Point
        {
            get
            {
                // The point is recreated on demand, so after Dispose, or after Point has been set
                // to null, a read yields a new point at 0, 0, 0 instead of null.
                if (m_Point == null)
                {
                    m_Point = new ShapeDataPoint();
                }

                return m_Point;
            }
            set { m_Point = value; }
        }

        public void Copy(ShapeDataCoord Other)
        {
            ShapeDataCoord I = Other;

            this.ShpNameKey = I.ShpNameKey;
            this.LegName = I.LegName;
            this.CoordType = I.CoordType;
            // Copies the coordinates into this object's existing point rather than taking I.Point
            // itself, so later edits to either object leave the other alone; reading I.Point also
            // gives Other a point if it had none.
            this.Point.Copy(I.Point);

            I = null;
        }

        public void Copy(ShapeCoordinate Other)
        {
            ShapeCoordinate I = Other;

            this.ShpNameKey = I.ShpNameKey;
            this.LegName = I.LegName;
            this.CoordType = I.CoordType;
            this.Point.Copy(I.Point);

            I = null;
        }

        public void Copy(ShapeDAL.ShapeDS.tasShapeCoordRow Other)
        {
            ShapeDAL.ShapeDS.tasShapeCoordRow I = Other;

            this.ShpNameKey = I.ShpNameKey;
            this.LegName = I.LegName;
            this.CoordType = I.CoordType;
            // The row holds the position as separate X, Y and Z columns, so it goes through the
            // three-value Copy overload.
            this.Point.Copy(I.X, I.Y, I.Z);

            I = null;
        }

        public ShapeDataCoord() : base()
        {
            // Created here so the copying constructors, which chain to this one, can call
            // Point.Copy on a point that already exists.
            this.m_Point = new ShapeDataPoint();

            disposedValue = false;
        }

        public ShapeDataCoord(ShapeDataCoord Other) : this()
        {
            this.Copy(Other);
        }

        public ShapeDataCoord(ShapeCoordinate Other) : this()
        {
            this.Copy(Other);
        }

        public ShapeDataCoord(ShapeDAL.ShapeDS.tasShapeCoordRow Other) : this()
        {
            this.Copy(Other);
        }

        public void Save(ShapeDAL.ShapeDS ShapeDataSet)
        {
            ShapeDAL.ShapeDS.tasShapeCoordRow NewCoordRow = null;
            // The typed New…Row call only builds a detached row with the table's columns; it joins
            // tasShapeCoord at the AddtasShapeCoordRow call below, so each call of Save adds one
            // more row.
            NewCoordRow = ShapeDataSet.tasShapeCoord.NewtasShapeCoordRow();

            ShapeDAL.ShapeDS.tasShapeCoordRow R = NewCoordRow;

            R.ShpNameKey = this.ShpNameKey;
            R.LegName = this.LegName;
            R.CoordType = this.CoordType;
            R.X = this.Point.X;
            R.Y = this.Point.Y;
            R.Z = this.Point.Z;

            R = null;

            ShapeDataSet.tasShapeCoord.AddtasShapeCoordRow(NewCoordRow);
        }
    }
}
