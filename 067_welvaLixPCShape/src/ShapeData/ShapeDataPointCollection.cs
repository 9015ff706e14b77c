using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Shape.Collections;

namespace welvaLix.PC.Shape.ShapeData
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("E9CAE4D9-B1C4-4d1d-BB01-7E3F510E3F5B")]
    [ComClass("E9CAE4D9-B1C4-4d1d-BB01-7E3F510E3F5B", "9EDE6027-1CCD-42d2-80E4-C4DB4E19EE37", "7EA2F46F-AEFE-4be3-A479-C9E2F90D5FF2")]
    public class ShapeDataPointCollection : CollectionBase, ShapeDataPointCollection._ShapeDataPointCollection, IDisposable
    {
        [ComVisible(true)]
        [Guid("9EDE6027-1CCD-42d2-80E4-C4DB4E19EE37")]
        public interface _ShapeDataPointCollection
        {
            [DispId(1)]
            void Dispose();
            [DispId(2)]
            void Add(ShapeDataPoint value);
            [DispId(3)]
            bool Contains(ShapeDataPoint value);
            [DispId(4)]
            void CopyTo(System.Array array, int iStartIndex);
            [DispId(5)]
            int IndexOf(ShapeDataPoint value);
            [DispId(6)]
            void Insert(int index, ShapeDataPoint value);
            [DispId(8)]
            void Remove(ShapeDataPoint value);

            [DispId(9)]
            void Copy(ShapeDataPointCollection Other);
            [DispId(10)]
            void Copy(PointCollection Other);
        }

        public const string ClassId = "E9CAE4D9-B1C4-4d1d-BB01-7E3F510E3F5B";
        public const string InterfaceId = "9EDE6027-1CCD-42d2-80E4-C4DB4E19EE37";
        public const string EventsId = "7EA2F46F-AEFE-4be3-A479-C9E2F90D5FF2";

        private bool disposedValue;        // To detect redundant calls

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // The loop body is empty, so disposing releases nothing held by the points.
                    // The flag is still set so repeat calls do nothing.
                    foreach (ShapeDataPoint I in this)
                    {
                    }
                }
            }
            // Set outside the check, so the object counts as disposed even after a call with
            // disposing false.
            this.disposedValue = true;
        }

        #region " IDisposable Support "
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The COM interface and IDisposable each route to the public Dispose, so every path shares
        /// one guard flag.
        /// </summary>
        void _ShapeDataPointCollection.Dispose()
        {
            this.Dispose();
        }

        void IDisposable.Dispose()
        {
            this.Dispose();
        }
        #endregion

        /// <summary>
        /// Add a ShapeDataPoint object to the collection.
        /// </summary>
        /// <param name="value">The ShapeDataPoint object to add.</param>
        public void Add(ShapeDataPoint value)
        {
            List.Add(value);
        }

        /// <summary>
        /// Determines whether the collection contains a specific ShapeDataPoint object.
        /// </summary>
        /// <param name="value">The ShapeDataPoint object to locate.</param>
        /// <returns>true if value is found; otherwise, false.</returns>
        public bool Contains(ShapeDataPoint value)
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
        public int IndexOf(ShapeDataPoint value)
        {
            // Find the zero-based index of item in the List.
            return (List.IndexOf(value));
        }

        /// <summary>
        /// Inserts an item into the  ShapeDataPointCollection object at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The ShapeDataPoint object to insert.</param>
        public void Insert(int index, ShapeDataPoint value)
        {
            //  Insert a ShapeDataPoint at a particular place.
            List.Insert(index, value);
        }

        public ShapeDataPoint this[int index]
        {
            get
            {
                return ((ShapeDataPoint)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the  ShapeDataPointCollection object.
        /// </summary>
        /// <param name="value">The ShapeDataPoint object to remove from the ShapeDataPointCollection.</param>
        public void Remove(ShapeDataPoint value)
        {
            List.Remove(value);
            return;
        }

        /// <summary>
        /// Appends new point instances rather than shared references, so later edits to Other do
        /// not affect this collection. Existing items are kept, not replaced.
        /// </summary>
        public void Copy(ShapeDataPointCollection Other)
        {
            foreach (ShapeDataPoint I in Other)
            {
                this.Add(new ShapeDataPoint(I));
            }
        }

        /// <summary>
        /// Converts each Point into a new ShapeDataPoint. The items are appended to whatever the
        /// collection already holds.
        /// </summary>
        public void Copy(PointCollection Other)
        {
            foreach (Point I in Other)
            {
                this.Add(new ShapeDataPoint(I));
            }
        }

        public ShapeDataPointCollection() : base()
        {
             disposedValue = false;        // To detect redundant calls
        }

        /// <summary>
        /// The collection is fully constructed, with its flag cleared, before the copy runs.
        /// </summary>
        public ShapeDataPointCollection(ShapeDataPointCollection Other) : this()
        {
            this.Copy(Other);
        }

        public ShapeDataPointCollection(PointCollection Other) : this()
        {
            this.Copy(Other);
        }
    }
}
