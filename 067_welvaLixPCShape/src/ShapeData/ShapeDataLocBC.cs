/*
 * Holds one shape's link between a location and a bend class, made up of ShpNameKey, LocID and
 * BendClassKey. The values are copied from another instance or from a tasShapeLocBCRow, and Save
 * writes them back as a new row of the tasShapeLocBC table. Unlike the component class, it has no
 * child collections and no Dispose.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape.ShapeData {

    [
    Guid("F417C5BF-5B83-4172-86EE-6EE9469B7E56"),
    ClassInterface(ClassInterfaceType.None),
    ComClass(ShapeDataLocBC.ClassId, ShapeDataLocBC.InterfaceId,
        ShapeDataLocBC.EventsId)
    ]  public class ShapeDataLocBC: ShapeDataLocBC._ShapeDataLocBC {

#region COM GUIDs

        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "F417C5BF-5B83-4172-86EE-6EE9469B7E56";
        public const string InterfaceId = "F7B5833A-F695-4f74-81CE-E4936A14FD75";
        public const string EventsId = "61945990-7844-4383-A981-60E3F1A77D10";

#endregion
 
        #region data members - ShapeComp parts
        private int m_ShpNameKey;
        private string m_LocID;
        private int m_BendClassKey;
        #endregion
        #region properties - ShapeComponent parts
        /// <summary>
        /// Plain setter: there are no child collections to pass the key to.
        /// </summary>
        public int ShpNameKey {
            get { return m_ShpNameKey ; }
            set {
                m_ShpNameKey = value;
            }
        }

        public string LocID {
            get { return m_LocID ; }
            set { m_LocID = value ; }
        }
        public int BendClassKey {
            get { return m_BendClassKey ; }
            set { m_BendClassKey = value ; }
        }
        #endregion

        /// <summary>
        /// Copies the three fields from another instance through their setters.
        /// </summary>
        public void Copy(ShapeDataLocBC Other) {
            ShapeDataLocBC myOther = Other;

            this.ShpNameKey = myOther.ShpNameKey;
            this.LocID = myOther.LocID;
            this.BendClassKey = myOther.BendClassKey;
            myOther = null;
        }
        /// <summary>
        /// Loads from a dataset row, reading only that row's own columns; no related rows are
        /// involved.
        /// </summary>
        public void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeLocBCRow Other) {
            welvaLix.PC.Shape.DAL.ShapeDS.tasShapeLocBCRow myOther = Other;

            this.ShpNameKey = myOther.ShpNameKey;
            this.LocID = myOther.LocID;
            this.BendClassKey = myOther.BendClassKey;
            myOther = null;
        }

        // default constructor
        public ShapeDataLocBC() {
        }
        /// <summary>
        /// Both copy constructors run the empty default constructor, then Copy.
        /// </summary>
        public ShapeDataLocBC(ShapeDataLocBC Other): this() {
            Copy(Other);
        }
        public ShapeDataLocBC(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeLocBCRow Other) : this() {
            Copy(Other);
        }
        /// <summary>
        /// Each call creates and appends a new tasShapeLocBC row holding the three fields. No
        /// existing row for the same key is looked up or updated.
        /// </summary>
        public void Save(welvaLix.PC.Shape.DAL.ShapeDS ShapeDataSet) {
            welvaLix.PC.Shape.DAL.ShapeDS.tasShapeLocBCRow  myRow;
            myRow = ShapeDataSet.tasShapeLocBC.NewtasShapeLocBCRow();
            {
                var withBlock = myRow;
                withBlock.ShpNameKey = this.ShpNameKey;
                withBlock.LocID = this.LocID;
                withBlock.BendClassKey = this.BendClassKey;
            }
            ShapeDataSet.tasShapeLocBC.AddtasShapeLocBCRow(myRow );
        }
#region COM Interface Definitions

        /// <summary>
        /// COM dispatch interface exposing the fields, both Copy overloads under separate DispIds,
        /// and Save.
        /// </summary>
        [
        Guid("F7B5833A-F695-4f74-81CE-E4936A14FD75"),
        ComVisible(true)
        ]
        public interface _ShapeDataLocBC {

            //Property and method definitions for members being exposed as COM interface members. 
            [DispId(1)] int ShpNameKey { [DispId(1)] get; [DispId(1)] set; }
            [DispId(2)] string LocID { [DispId(2)] get; [DispId(2)] set; }
            [DispId(3)] int BendClassKey { [DispId(3)] get; [DispId(3)] set; }
            [DispId(4)] void Copy(ShapeDataLocBC Other);
            [DispId(5)] void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeLocBCRow Other);
            [DispId(6)] void Save(welvaLix.PC.Shape.DAL.ShapeDS ShapeDataSet);
        }
#endregion

    }
}
