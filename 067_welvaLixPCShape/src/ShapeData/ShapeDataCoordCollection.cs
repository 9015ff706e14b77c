using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using ShapeDAL = welvaLix.PC.Shape.DAL;
using welvaLix.PC.Shape.Collections;

namespace welvaLix.PC.Shape.ShapeData
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("743DEED9-23F5-4b68-92A4-32F4C2564B2E")]
    [ComClass("743DEED9-23F5-4b68-92A4-32F4C2564B2E", "B6A31967-EAD8-489b-ADF6-BD534F878AEE", "54B5B4BD-E826-424c-A49F-AC7250D1F3EA")]
    public class ShapeDataCoordCollection : CollectionBase, ShapeDataCoordCollection._ShapeDataCoordCollection, IDisposable
    {
        [ComVisible(true)]
        [Guid("B6A31967-EAD8-489b-ADF6-BD534F878AEE")]
        public interface _ShapeDataCoordCollection
        {
            [DispId(1)]
            void Dispose();
            [DispId(2)]
            void Add(ShapeDataCoord value);
            [DispId(3)]
            bool Contains(ShapeDataCoord value);
            [DispId(4)]
            void CopyTo(System.Array array, int iStartIndex);
            [DispId(5)]
            int IndexOf(ShapeDataCoord value);
            [DispId(6)]
            void Insert(int index, ShapeDataCoord value);
            [DispId(8)]
            void Remove(ShapeDataCoord value);

            [DispId(9)]
            int ShpNameKey {[DispId(9)]set; }
            [DispId(10)]
            void Copy(ShapeDataCoordCollection Other);
            [DispId(11)]
            void Copy(CoordinateCollection Other);
            [DispId(12)]
            void Copy(ShapeDAL.ShapeDS.tasShapeCoordDataTable Other);
            [DispId(13)]
            void Copy(ShapeDAL.ShapeDS.tasShapeCoordRow[] Other);

            [DispId(14)]
            void Save(ShapeDAL.ShapeDS ShapeDataSet);
        }

        public const string ClassId = "743DEED9-23F5-4b68-92A4-32F4C2564B2E";
        public const string InterfaceId = "B6A31967-EAD8-489b-ADF6-BD534F878AEE";
        public const string EventsId = "54B5B4BD-E826-424c-A49F-AC7250D1F3EA";

        private bool disposedValue;        // To detect redundant calls

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Disposes each coord it holds, which clears their points. Coords shared with
                    // other collections are disposed too.
                    foreach (ShapeDataCoord I in this)
                    {
                        I.Dispose();
                    }
                }
            }
            this.disposedValue = true;
        }

        #region " IDisposable Support "
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void _ShapeDataCoordCollection.Dispose()
        {
            this.Dispose();
        }

        void IDisposable.Dispose()
        {
            this.Dispose();
        }
        #endregion

        /// <summary>
        /// Add a ShapeDataCoord object to the collection.
        /// </summary>
        /// <param name="value">The ShapeDataCoord object to add.</param>
        public void Add(ShapeDataCoord value)
        {
            List.Add(value);
        }

        /// <summary>
        /// Determines whether the collection contains a specific ShapeDataCoord object.
        /// </summary>
        /// <param name="value">The ShapeDataCoord object to locate.</param>
        /// <returns>true if value is found; otherwise, false.</returns>
        public bool Contains(ShapeDataCoord value)
        {
            return (List.Contains(value));
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional System.Array that is the destination of the elements copied from
        /// System.Collections.CollectionBase.InnerList.  The System.Array must have zero-based indexing.</param>
        /// <param name="iStartIndex">Zero-based index in array at which copying begins.</param>
        public void CopyTo(System.Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
            return;
        }

        /// <summary>
        /// Returns the zero-based index of item in the List
        /// </summary>
        /// <param name="value">The object to locate in the List</param>
        /// <returns>The zero-based index of item in the List, if item is found; otherwise, -1.</returns>
        public int IndexOf(ShapeDataCoord value)
        {
            // Find the zero-based index of item in the List.
            return (List.IndexOf(value));
        }

        /// <summary>
        /// Inserts an item into the  ShapeDataCoordCollection object at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The ShapeDataCoord object to insert.</param>
        public void Insert(int index, ShapeDataCoord value)
        {
            //  Insert a ShapeDataCoord at a particular place.
            List.Insert(index, value);  
        }

        public ShapeDataCoord this[int index]
        {
            get
            {
                return ((ShapeDataCoord)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the  ShapeDataCoordCollection object.
        /// </summary>
        /// <param name="value">The ShapeDataCoord object to remove from the ShapeDataCoordCollection.</param>
        public void Remove(ShapeDataCoord value)
        {
            List.Remove(value);
            return;
        }

        /// <summary>
        /// Write-only. It stamps one shape key onto every coord currently held, but coords added
        /// afterwards keep their own key.
        /// </summary>
        public int ShpNameKey
        {
            set
            {
                foreach (ShapeDataCoord ShpCoord in this)
                {
                    ShpCoord.ShpNameKey = value;
                }
            }
        }

        /// <summary>
        /// Each Copy overload appends new ShapeDataCoord instances built from the source items, so
        /// this collection never shares objects with the source. Existing items stay in place.
        /// </summary>
        public void Copy(ShapeDataCoordCollection Other)
        {
            foreach (ShapeDataCoord I in Other)
            {
                this.Add(new ShapeDataCoord(I));
            }
        }

        public void Copy(CoordinateCollection Other)
        {
            foreach (ShapeCoordinate I in Other)
            {
                this.Add(new ShapeDataCoord(I));
            }
        }

        /// <summary>
        /// Walks every row in the table, including rows whose state is not current in the dataset.
        /// </summary>
        public void Copy(ShapeDAL.ShapeDS.tasShapeCoordDataTable Other)
        {
            foreach (ShapeDAL.ShapeDS.tasShapeCoordRow I in Other)
            {
                this.Add(new ShapeDataCoord(I));
            }
        }

        public void Copy(ShapeDAL.ShapeDS.tasShapeCoordRow[] Other)
        {
            foreach (ShapeDAL.ShapeDS.tasShapeCoordRow I in Other)
            {
                this.Add(new ShapeDataCoord(I));
            }
        }

        public ShapeDataCoordCollection() : base()
        {
            // A new collection starts not disposed, so the first Dispose call does its work.
            disposedValue = false;        // To detect redundant calls
        }

        public ShapeDataCoordCollection(ShapeDataCoordCollection Other) : this()
        {
            this.Copy(Other);
        }

        public ShapeDataCoordCollection(CoordinateCollection Other) : this()
        {
            this.Copy(Other);
        }

        public ShapeDataCoordCollection(ShapeDAL.ShapeDS.tasShapeCoordDataTable Other) : this()
        {
            this.Copy(Other);
        }

        public ShapeDataCoordCollection(ShapeDAL.ShapeDS.tasShapeCoordRow[] Other) : this()
        {
            this.Copy(Other);
        }

        /// <summary>
        /// Adds one new row per coord, in collection order. Calling it twice adds duplicate rows.
        /// </summary>
        public void Save(ShapeDAL.ShapeDS ShapeDataSet)
        {
            foreach (ShapeDataCoord I in this)
            {
                I.Save(ShapeDataSet);
            }
        }
    }
}
