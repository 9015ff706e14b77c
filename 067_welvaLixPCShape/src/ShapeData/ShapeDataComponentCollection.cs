/*
 * A COM-visible, strongly typed list of ShapeDataComponent objects built on CollectionBase. Each
 * constructor and Copy overload takes another collection of components, a data table or an array
 * of rows and appends a new ShapeDataComponent built from each item. Once filled, the list can be
 * searched by leg name, stamped with one name key, and written back item by item with Save.
 * Dispose passes disposal on to every component it holds.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape.ShapeData {

    [
    Guid("FB02F049-F4FD-4146-9137-E70C88411D3E"),
    ClassInterface(ClassInterfaceType.None),
    ComClass(ShapeDataComponentCollection.ClassId, ShapeDataComponentCollection.InterfaceId,
        ShapeDataComponentCollection.EventsId)
    ]  public class ShapeDataComponentCollection : CollectionBase, ShapeDataComponentCollection._ShapeDataComponentCollection, IDisposable {

#region COM GUIDs

        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "FB02F049-F4FD-4146-9137-E70C88411D3E";
        public const string InterfaceId = "656EA35C-6A5D-496d-B794-69614D68CD42";
        public const string EventsId = "F6608810-D646-49f7-A4C8-1A34238B3136";

#endregion

        #region Instance Data
        /// <summary>
        /// Set once disposal has run, so repeated Dispose calls do nothing further.
        /// </summary>
        private bool disposedValue;
        #endregion

        #region Construction/Destruction
        // Constructs this collection class
        public ShapeDataComponentCollection() {
            this.disposedValue = false;
        }
        /// <summary>
        /// this() runs first, so the flag is reset before Copy fills the new list.
        /// </summary>
        public ShapeDataComponentCollection(ShapeDataComponentCollection Other) : this() {
            Copy(Other);
        }
        public ShapeDataComponentCollection(welvaLix.PC.Shape.Collections.ComponentCollection Other) : this() {
            Copy(Other);
        }
        public ShapeDataComponentCollection(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompDataTable Other) : this() {
            Copy(Other);
        }
        public ShapeDataComponentCollection(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow[] Other) : this() {
            Copy(Other);
        }

        /// <summary>
        /// Components are disposed only when disposing is true; a call with false still marks the
        /// list disposed, so a later Dispose(true) leaves the components alone.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if(!this.disposedValue) {
                if(disposing) {
                    foreach(ShapeDataComponent myComponent in this) {
                        myComponent.Dispose();
                    }
                }
            }
            this.disposedValue = true;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both explicit implementations send COM and IDisposable callers through the same public
        /// Dispose.
        /// </summary>
        void _ShapeDataComponentCollection.Dispose() {
            this.Dispose();
        }
        void IDisposable.Dispose() {
            this.Dispose();
        }

        #endregion

        #region Collection Mods

        // Adds the specified object to this collection
        public void Add(ShapeDataComponent value) {
            List.Add(value);
        }


        public bool Contains(ShapeDataComponent value) {
            return (List.Contains(value));
        }


        /// <summary>
        /// The items must fit the array's element type, for example an array of
        /// ShapeDataComponent.
        /// </summary>
        public void CopyTo(Array array, int iStartIndex) {
            // iStartIndex is the first slot written in the target array, which must have room for
            // Count items from there.
            List.CopyTo(array, iStartIndex);
        }


        public int IndexOf(ShapeDataComponent value) {
            return (List.IndexOf(value));
        }


        public void Insert(int index, ShapeDataComponent value) {
            List.Insert(index, value);
        }

        #endregion

        #region Collection Properties

        public ShapeDataComponent this[int index] {
            // The getter casts the stored object, so anything other than a ShapeDataComponent put
            // in through the untyped IList throws InvalidCastException here.
            get { return ((ShapeDataComponent)(List[index])); }
            set { List[index] = value; }
        }

        #endregion

        #region Collection Methods

        // Removes the specified object from this collection
        public void Remove(ShapeDataComponent value) {
            List.Remove(value);
        }
        /// <summary>
        /// Write-only: the value is pushed into every component held now, and components added
        /// afterwards keep their own key.
        /// </summary>
        public int ShpNameKey {           
            set {
                foreach(ShapeDataComponent myComp in this) {
                    myComp.ShpNameKey = value;
                }
            }
        }
            /// <summary>
            /// Every Copy overload appends new components built from the source and never clears
            /// what is already here. Other must not be this same list, because adding while
            /// enumerating it throws InvalidOperationException.
            /// </summary>
            public void Copy(ShapeDataComponentCollection Other) {
            foreach(ShapeDataComponent comp in Other) {
                Add(new ShapeDataComponent(comp));
            }
        }
        public void Copy(welvaLix.PC.Shape.Collections.ComponentCollection Other) {
            foreach(ShapeComponent comp in Other) {
                Add(new ShapeDataComponent(comp));
            }
        }
        public void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompDataTable Other) {
            foreach(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow comp in Other) {
                Add(new ShapeDataComponent(comp));
            }
        }
        public void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow[] Other) {
            foreach(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow comp in Other) {
                Add(new ShapeDataComponent(comp));
            }
        }
        /// <summary>
        /// Each component writes itself into the same dataset, in list order.
        /// </summary>
        public void Save(welvaLix.PC.Shape.DAL.ShapeDS ShapeDataSet) {
            foreach(ShapeDataComponent comp in this) {
                comp.Save(ShapeDataSet);
            }
        }

        /// <summary>
        /// Uppercases the search name and each stored leg name, then compares them ordinally, so a
        /// search for "leg1" matches a stored "LEG1". It returns the index of the first match, or
        /// -1 when nothing matches or the list is empty. A null LegName throws
        /// NullReferenceException at the first ToUpper.
        /// </summary>
        public int IndexOfLegName(string LegName) {
            LegName = LegName.ToUpper();
            int functionReturnValue;
            int i;

            for(i = 0; i <= (Count - 1); i++) {
                if(string.Compare(this[i].LegName.ToUpper(), LegName, StringComparison.Ordinal) == 0 ) {
                    functionReturnValue = i;
                    return functionReturnValue;
                }
            }

            return -1;
        }
        #endregion
        #region COM Interface Definitions

        /// <summary>
        /// Late-bound COM clients call members by these DispId numbers, so changing one breaks
        /// callers that rely on it.
        /// </summary>
        [
        Guid("656EA35C-6A5D-496d-B794-69614D68CD42"),
        ComVisible(true)
        ]
        public interface _ShapeDataComponentCollection {

            //Property and method definitions for members being exposed as COM interface members. 
            [DispId(1)] void Dispose();
            [DispId(2)] void Add(ShapeDataComponent value);
            [DispId(3)] bool Contains(ShapeDataComponent value);
            [DispId(4)] void CopyTo(Array array, int iStartIndex);
            [DispId(5)] int IndexOf(ShapeDataComponent value);
            [DispId(6)] void Insert(int index, ShapeDataComponent value);
            [DispId(8)] void Remove(ShapeDataComponent value);
            [DispId(9)] int ShpNameKey { [DispId(9)] set; }
            [DispId(10)] void Copy(ShapeDataComponentCollection Other);
            [DispId(11)] void Copy(welvaLix.PC.Shape.Collections.ComponentCollection Other);
            [DispId(12)] void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompDataTable Other);
            [DispId(13)] void Copy(welvaLix.PC.Shape.DAL.ShapeDS.tasShapeCompRow[] Other);
            [DispId(14)] void Save(welvaLix.PC.Shape.DAL.ShapeDS ShapeDataSet);
            [DispId(15)] int IndexOfLegName(string LegName);
        }
        #endregion

    }
}
