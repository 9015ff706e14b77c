/*
 * Holds one shape component's drawing fields together with its coordinate, flag and rule
 * collections, and moves that data between a sibling copy, a ShapeComponent and a tasShapeCompRow
 * of the ShapeDS typed dataset. The Copy overloads fill the scalar fields first and then refill
 * the child collections from the source. The copy constructors chain to the default constructor,
 * so the collections exist before Copy runs. Save goes the other way: it appends one new
 * tasShapeComp row, then lets each collection write its own rows. Setting ShpNameKey pushes the
 * key into all three collections, and Dispose releases them.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape.ShapeData {

    [
    Guid("8C7415A5-B768-43c3-96A3-D741AEE6CEFF"),
    ClassInterface(ClassInterfaceType.None),
    ComClass(ShapeDataComponent.ClassId, ShapeDataComponent.InterfaceId,
        ShapeDataComponent.EventsId)
    ]  public class ShapeDataComponent : ShapeDataComponent._ShapeDataComponent, IDisposable {

#region COM GUIDs

        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "8C7415A5-B768-43c3-96A3-D741AEE6CEFF";
        public const string InterfaceId = "A47F2AB4-2204-433e-AD53-B5000767E430";
        public const string EventsId = "7180A1C2-1858-4134-BE13-8DD0F6714E7F";

#endregion
        #region data members - ShapeComp parts
        /// <summary>
        /// Key shared with the child collections, kept in step by the ShpNameKey setter.
        /// </summary>
        private int m_ShpNameKey;
        private string m_ElemType;
        private string m_Base; 
        private string m_LegName; 
        /// <summary>
        /// Copied between components and from a ShapeComponent, but never read from or written to a
        /// tasShapeCompRow, so it does not survive a Save and reload.
        /// </summary>
        private int m_Length; 
        private string m_DimJustifyHorz;
        private string m_DimJustifyVert; 
        private string m_Arrows;
        private string m_WitnessPlane;
        private int m_DwgArcAngle;
        private int m_DwgArcRadius; 
        /// <summary>
        /// Held as the enum here, while the dataset row holds an int; Copy from a row and Save cast
        /// between the two.
        /// </summary>
        private welvaLix.PC.Shape.Graphics.DirectionConstants m_ArcDirection;
        #endregion

        #region remote relations
        /// <summary>
        /// Created in the constructor and set to null by Dispose; the property getters recreate it
        /// when it is null.
        /// </summary>
        private ShapeDataCoordCollection m_Coords;
        private ShapeDataFlagCollection m_Flags;
        private ShapeDataEqCollection m_Rules;
        #endregion
        /// <summary>
        /// Guards Dispose so the collections are disposed at most once.
        /// </summary>
        private bool disposedValue = false; 
        protected virtual void Dispose(bool disposing) {
            if(!this.disposedValue) {
                if(disposing) {
                    m_Coords.Dispose();
                    m_Coords = null;
                    m_Flags.Dispose();
                    m_Flags = null;
                    m_Rules.Dispose();
                    m_Rules = null;
                }
            }
            // Set even when disposing is false, so any later call does nothing.
            this.disposedValue = true;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// COM clients reach Dispose through DispId 1 of the interface. This and the IDisposable
        /// implementation both forward to the public method, so there is a single code path.
        /// </summary>
        void _ShapeDataComponent.Dispose() {
            this.Dispose();
        }
        void IDisposable.Dispose() {
            this.Dispose();
        }
         
        #region properties - ShapeComponent parts
        public int ShpNameKey {
            get { return m_ShpNameKey ; }
            // The field is written first, then the key is pushed into each collection. The getters
            // create a collection when it is null, so none is skipped.
            set {
                m_ShpNameKey = value;
                this.Coords.ShpNameKey = value;
                this.Flags.ShpNameKey = value;
                this.Rules.ShpNameKey = value;
            }
        }

        public string ElemType {
            get { return m_ElemType ; }
            set { m_ElemType = value ; }
        }
        public string Base {
            get { return m_Base ; }
            set { m_Base = value ; }
        }
        public string LegName {
            get { return m_LegName ; }
            set { m_LegName = value ; }
        }
        public int Length {
            get { return m_Length ; }
            set { m_Length = value ; }
        }
        public string DimJustifyHorz {
            get { return m_DimJustifyHorz ; }
            set { m_DimJustifyHorz = value ; }
        }
        public string DimJustifyVert {
            get { return m_DimJustifyVert ; }
            set { m_DimJustifyVert = value ; }
        }
        public string Arrows {
            get { return m_Arrows ; }
            set { m_Arrows = value ; }
        }
        public string WitnessPlane {
            get { return m_WitnessPlane ; }
            set { m_WitnessPlane = value ; }
        }
        public int DwgArcAngle {
            get { return m_DwgArcAngle ; }
            set { m_DwgArcAngle = value ; }
        }
        public int DwgArcRadius {
            get { return m_DwgArcRadius ; }
            set { m_DwgArcRadius = value ; }
        }
        public welvaLix.PC.Shape.Graphics.DirectionConstants ArcDirection {
            get { return m_ArcDirection ; }
            set { m_ArcDirection = value ; }
        }
        #endregion

        #region properties - remote relations
        /// <summary>
        /// Lazy getter: a null field, for example after Dispose or after the setter was given null,
        /// is replaced by a new empty collection, so callers never get null here.
        /// </summary>
        public ShapeDataCoordCollection Coords {
            get {
                if(m_Coords == null) m_Coords = new ShapeDataCoordCollection();
                return m_Coords;
            }
            set { m_Coords = value; }
        }
        public ShapeDataFlagCollection Flags {
            get {
                if(m_Flags == null) m_Flags = new ShapeDataFlagCollection();
                return m_Flags;
            }
            set { m_Flags = value; }
        }
        public ShapeDataEqCollection Rules {
            get {
                if(m_Rules == null) m_Rules = new ShapeDataEqCollection();
                return m_Rules;
            }
            set { m_Rules = value; }
        }
        #endregion

        /// <summary>
        /// Finds the first flag whose upper-cased type is exactly REQ and returns whether its value
        /// is 1; later REQ flags are ignored. With flags (req, 0) then (REQ, 1) the result is
        /// false, because the first match decides. With no REQ flag the result is false.
        /// </summary>
        public bool Required {
            get {
                foreach(ShapeDataFlag shapeDataFlag in this.Flags) {
                    switch(Strings.StrComp(shapeDataFlag.FlagType.ToUpper(), "REQ", CompareMethod.Binary)) {
                        case 0: return (shapeDataFlag.FlagValue == 1);
                        default: break;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Deep copy of another component: the scalars go through the setters, then each collection
        /// is refilled from the source's matching collection.
        /// </summary>
        public void Copy(ShapeDataComponent Other) {
            ShapeDataComponent myOther = Other;

            this.ShpNameKey = myOther.ShpNameKey;
            this.ElemType = myOther.ElemType;
            this.Base = myOther.Base;
            this.LegName = myOther.LegName;
            this.Length = myOther.Length;
            this.DimJustifyHorz = myOther.DimJustifyHorz;
            this.DimJustifyVert = myOther.DimJustifyVert;
            this.Arrows = myOther.Arrows;
            this.WitnessPlane = myOther.WitnessPlane;
            this.DwgArcAngle = myOther.DwgArcAngle;
            this.DwgArcRadius = myOther.DwgArcRadius;
            this.ArcDirection = myOther.ArcDirection;
            // Each collection is cleared before its Copy, so any items held before this call are
            // dropped.
            this.Coords.Clear();
            this.Coords.Copy(myOther.Coords);
            this.Flags.Clear();
            this.Flags.Copy(myOther.Flags);
            this.Rules.Clear();
            this.Rules.Copy(myOther.Rules);
            myOther = null;
        }
        /// <summary>
        /// Works like the component copy but reads a ShapeComponent. The arc direction comes from
        /// its Direction property, and Rules is neither cleared nor copied, so any rules already
        /// held stay.
        /// </summary>
        public void Copy(ShapeComponent Other) {
            ShapeComponent myOther = Other;

            this.ShpNameKey = myOther.ShpNameKey;
            this.ElemType = myOther.ElemType;
            this.Base = myOther.Base;
            this.LegName = myOther.LegName;
            this.Length = myOther.Length;
            this.DimJustifyHorz = myOther.DimJustifyHorz;
            this.DimJustifyVert = myOther.DimJustifyVert;
            this.Arrows = myOther.Arrows;
            this.WitnessPlane = myOther.WitnessPlane;
            this.DwgArcAngle = myOther.DwgArcAngle;
            // The source radius is rounded with Math.Round's default to-even rule, so 2.5 becomes
            // 2 and 3.5 becomes 4. The checked cast throws OverflowException, rather than
            // wrapping, when the rounded value is outside the int range.
            this.DwgArcRadius = checked((int)(Math.Round(myOther.DwgArcRadius)));
            this.ArcDirection = myOther.Direction;
            this.Coords.Clear();
            this.Coords.Copy(myOther.Coords);
            this.Flags.Clear();
            this.Flags.Copy(myOther.Flags);
            myOther = null;
        }
        /// <summary>
        /// Loads from a dataset row. Length is not read, so it keeps its current value (0 on a new
        /// object). The child collections are refilled from the rows related to this row, fetched
        /// through the typed dataset's Get...Rows methods.
        /// </summary>
        public void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow Other) {
            welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow myOther = Other;

            this.ShpNameKey = myOther.ShpNameKey;
            this.ElemType = myOther.ElemType;
            this.Base = myOther.Base;
            this.LegName = myOther.LegName;
            this.DimJustifyHorz = myOther.DimJustifyHorz;
            this.DimJustifyVert = myOther.DimJustifyVert;
            this.Arrows = myOther.Arrows;
            this.WitnessPlane = myOther.WitnessPlane;
            this.DwgArcAngle = myOther.DwgArcAngle;
            this.DwgArcRadius = myOther.DwgArcRadius;
            // The row stores the direction as an integer, which is cast straight to the enum; Save
            // casts it back.
            this.ArcDirection = (welvaLix.PC.Shape.Graphics.DirectionConstants)myOther.ArcDirection;
            this.Coords.Clear();
            this.Coords.Copy(myOther.GettasShapeCoordRows());
            this.Flags.Clear();
            this.Flags.Copy(myOther.GettasShapeFlagRows());
            this.Rules.Clear();
            this.Rules.Copy(myOther.GettasShapeEqRows());
            myOther = null;
        }

        // default constructor
        public ShapeDataComponent() {
            // The collections are created up front so the Copy calls from the chaining
            // constructors can clear and fill them.
            m_Coords = new ShapeDataCoordCollection();
            m_Flags = new ShapeDataFlagCollection();
            m_Rules = new ShapeDataEqCollection();
            this.disposedValue = false;
        }
        /// <summary>
        /// Each copy constructor runs the default constructor first through this().
        /// </summary>
        public ShapeDataComponent(ShapeDataComponent Other): this() {
            Copy(Other);
        }
        public ShapeDataComponent(ShapeComponent Other): this() {
            Copy(Other);
        }
        public ShapeDataComponent(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow Other) : this() {
            Copy(Other);
        }
        /// <summary>
        /// Appends a new tasShapeComp row built from the fields (Length is not written), then each
        /// collection saves its own rows into the same dataset. Each call adds rows; nothing here
        /// looks up or updates an existing row.
        /// </summary>
        public void Save(welvaLix.PC.Shape.DAL.ShapeDS ShapeDataSet) {
            welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow  myRow;
            myRow = ShapeDataSet.tasShapeComp.NewtasShapeCompRow();
            {
                var withBlock = myRow;
                withBlock.ShpNameKey = this.ShpNameKey;
                withBlock.ElemType = this.ElemType;
                withBlock.Base = this.Base ;
                withBlock.LegName = this.LegName ;
                withBlock.DimJustifyHorz = this.DimJustifyHorz;
                withBlock.DimJustifyVert = this.DimJustifyVert;
                withBlock.Arrows = this.Arrows;
                withBlock.WitnessPlane = this.WitnessPlane;
                withBlock.DwgArcAngle = this.DwgArcAngle;
                withBlock.DwgArcRadius = this.DwgArcRadius;
                withBlock.ArcDirection = (int)this.ArcDirection;
            }
            // The component row is added before the child collections write theirs.
            ShapeDataSet.tasShapeComp.AddtasShapeCompRow(myRow );
            Coords.Save(ShapeDataSet);
            Flags.Save(ShapeDataSet);
            Rules.Save(ShapeDataSet);
        }
#region COM Interface Definitions

        /// <summary>
        /// COM dispatch interface in which each member keeps a fixed DispId. The three Copy
        /// overloads get separate ids, 18 to 20, because dispatch calls are resolved by id rather
        /// than by signature.
        /// </summary>
        [
        Guid("A47F2AB4-2204-433e-AD53-B5000767E430"),
        ComVisible(true)
        ]
        public interface _ShapeDataComponent {

            //Property and method definitions for members being exposed as COM interface members. 
            [DispId(1)] void Dispose();
            [DispId(2)] int ShpNameKey { [DispId(2)] get; [DispId(2)] set; }
            [DispId(3)] string ElemType { [DispId(3)] get; [DispId(3)] set; }
            [DispId(4)] string Base { [DispId(4)] get; [DispId(4)] set; }
            [DispId(5)] string LegName { [DispId(5)] get; [DispId(5)] set; }
            [DispId(6)] int Length { [DispId(6)] get; [DispId(6)] set; }
            [DispId(7)] string DimJustifyHorz { [DispId(7)] get; [DispId(7)] set; }
            [DispId(8)] string DimJustifyVert { [DispId(8)] get; [DispId(8)] set; }
            [DispId(9)] string Arrows { [DispId(9)] get; [DispId(9)] set; }
            [DispId(10)] string WitnessPlane { [DispId(10)] get; [DispId(10)] set; }
            [DispId(11)] int DwgArcAngle { [DispId(11)] get; [DispId(11)] set; }
            [DispId(12)] int DwgArcRadius { [DispId(12)] get; [DispId(12)] set; }
            [DispId(13)] welvaLix.PC.Shape.Graphics.DirectionConstants ArcDirection { [DispId(13)] get; [DispId(13)] set; }

            [DispId(14)] ShapeDataCoordCollection Coords { [DispId(14)] get; [DispId(14)] set; }
            [DispId(15)] ShapeDataFlagCollection Flags { [DispId(15)] get; [DispId(15)] set; }
            [DispId(16)] ShapeDataEqCollection Rules { [DispId(16)] get; [DispId(16)] set; }

            /// <summary>
            /// Read-only over COM, matching the getter-only property.
            /// </summary>
            [DispId(17)] bool Required { [DispId(17)] get; }
            [DispId(18)] void Copy(ShapeDataComponent Other);
            [DispId(19)] void Copy(ShapeComponent Other);
            [DispId(20)] void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow Other);
            [DispId(21)] void Save(welvaLix.PC.Shape.DAL.ShapeDS ShapeDataSet);
        }
#endregion

    }
}
