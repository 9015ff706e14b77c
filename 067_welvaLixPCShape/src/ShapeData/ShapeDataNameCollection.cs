/*
 * Holds ShapeDataName items in a typed list built on CollectionBase and exposes it to COM. Each
 * constructor fills the list through a Copy overload, and every overload adds a new ShapeDataName
 * made from another collection's items or from data-table rows. One overload filters the rows by
 * building code, company and job. Save has each item write itself into a ShapeDS data set, and
 * Dispose disposes the items once.
 */
namespace welvaLix.PC.Shape.ShapeData
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using welvaLix.PC.Shape.ShapeCompare;
    using welvaLix.PC.Shape.DAL;

    /// <summary>
    /// The three GUIDs here match ClassId, InterfaceId and EventsId below. ClassInterfaceType.None
    /// means COM sees only the members of the nested _ShapeDataNameCollection interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("7C6BE71C-5F1C-49b8-950C-26A561CED24C"), ComClass("7C6BE71C-5F1C-49b8-950C-26A561CED24C", "EE2AF4FB-6D3D-4841-8A8F-7EE4682AEFA2", "900531E5-12DB-4b30-8C1B-E6AC863C55A7")]
    public class ShapeDataNameCollection : CollectionBase, ShapeDataNameCollection._ShapeDataNameCollection, IDisposable
    {
        // Methods
        public ShapeDataNameCollection()
        {
        }

        /// <summary>
        /// Builds a new ShapeDataName from each item of InColl instead of adding InColl's objects,
        /// so the two lists do not hold the same item references.
        /// </summary>
        public ShapeDataNameCollection(ShapeDataNameCollection InColl) : this()
        {
            this.Copy(InColl);
        }

        public ShapeDataNameCollection(ShapeDataNameWorkerCollection InColl) : this()
        {
            this.Copy(InColl);
        }

        public ShapeDataNameCollection(ShapeDS.tasShapeNameDataTable Other) : this()
        {
            this.Copy(Other);
        }

        /// <summary>
        /// Keeps only the table rows that pass the building, company and job filters in the
        /// four-argument Copy overload.
        /// </summary>
        public ShapeDataNameCollection(ShapeDS.tasShapeNameDataTable Other, int BldgCodeKey, string CompanyID, int JobKey) : this()
        {
            this.Copy(Other, BldgCodeKey, CompanyID, JobKey);
        }

        /// <summary>
        /// Goes through CollectionBase.List, whose validation rejects null with
        /// ArgumentNullException; duplicates are accepted.
        /// </summary>
        public void Add(ShapeDataName value)
        {
            List.Add(value);
        }

        /// <summary>
        /// Matching uses the items' Equals, applied by the inner list.
        /// </summary>
        public bool Contains(ShapeDataName value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// The list items are ShapeDataName, so the copy fails unless the array can hold them.
        /// </summary>
        public void CopyTo(Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        /// <summary>
        /// Runs the cleanup once, then stops the finalizer from calling Dispose(false) on this
        /// object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both explicit Dispose implementations route to the public method, so COM clients and
        /// using blocks share the same path.
        /// </summary>
        void _ShapeDataNameCollection.Dispose()
        {
            Dispose();
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }

        /// <summary>
        /// disposedValue makes later calls do nothing. Items are disposed only when disposing is
        /// true, but the flag is set in either case. Disposed items stay in the list.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    IEnumerator enumerator = default(IEnumerator);
                    try
                    {
                        enumerator = this.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            ShapeDataName xName = (ShapeDataName) enumerator.Current;
                            xName.Dispose();
                            xName = null;
                        }
                    }
                    finally
                    {
                        if (enumerator is IDisposable)
                        {
                            (enumerator as IDisposable).Dispose();
                        }
                    }
                }
            }
            this.disposedValue = true;
        }

        /// <summary>
        /// Appends to the current contents without clearing them. Calling it twice with a list of 3
        /// items leaves 6.
        /// </summary>
        public void Copy(ShapeDataNameCollection Other)
        {
            IEnumerator enumerator = default(IEnumerator);
            try
            {
                enumerator = Other.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ShapeDataName xName = (ShapeDataName) enumerator.Current;
                    Add(new ShapeDataName(xName));
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
        }

        /// <summary>
        /// Each item is cast to ShapeDataNameWorker, so an item of another type throws
        /// InvalidCastException.
        /// </summary>
        public void Copy(ShapeDataNameWorkerCollection Other)
        {
            IEnumerator enumerator = default(IEnumerator);
            try
            {
                enumerator = Other.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ShapeDataNameWorker xName = (ShapeDataNameWorker) enumerator.Current;
                    Add(new ShapeDataName(xName));
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
        }

        /// <summary>
        /// Adds one ShapeDataName for each row, in table order, with no filtering.
        /// </summary>
        public void Copy(ShapeDS.tasShapeNameDataTable Other)
        {
            IEnumerator enumerator = default(IEnumerator);
            try
            {
                enumerator = Other.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ShapeDS.tasShapeNameRow row = (ShapeDS.tasShapeNameRow) enumerator.Current;
                    Add(new ShapeDataName(row));
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
        }

        public void Copy(ShapeDS.tasShapeNameDataTable Other, int BldgCodeKey, string CompanyID, int JobKey)
        {
            // Trims once so a blank or padded company ID matches trimmed row values. A null
            // CompanyID throws here.
            CompanyID = CompanyID.Trim();
            IEnumerator enumerator = default(IEnumerator);
            try
            {
                enumerator = Other.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ShapeDS.tasShapeNameRow row = (ShapeDS.tasShapeNameRow) enumerator.Current;
                    // flag is always true, so each test below decides alone whether the row is
                    // skipped.
                    bool flag = true;
                    // A BldgCodeKey of 0 or less turns the building filter off. With 5, a row
                    // whose key is 7 is skipped.
                    if ((flag) && (((BldgCodeKey > 0) && (row.BldgCodeKey != BldgCodeKey))))
                    {
                        continue;
                    }
                    // The row is skipped when the caller gives no company and the row has one.
                    // With CompanyID "" a row with "X1" is dropped, but a blank row is kept.
                    if (flag == ((Operators.CompareString(CompanyID, "", false) == 0) & (Operators.CompareString(row.CompanyID.Trim(), "", false) != 0)))
                    {
                        continue;
                    }
                    // Both IDs must be non-empty and differ for the row to be skipped. The compare
                    // is binary, so "x1" and "X1" count as different. Rows with a blank company
                    // pass any caller company.
                    if ((flag) && (((Operators.CompareString(CompanyID, "", false) != 0) && (Operators.CompareString(row.CompanyID.Trim(), "", false) != 0) && (Operators.CompareString(row.CompanyID.Trim(), CompanyID, false) != 0))))
                    {
                        continue;
                    }
                    // Applies only when both keys are positive. With JobKey 12, rows with 12 or 0
                    // are kept and a row with 15 is skipped.
                    if ((flag) && (((JobKey > 0) && (row.JobKey > 0) && (row.JobKey != JobKey))))
                    {
                        continue;
                    }
                    Add(new ShapeDataName(row));
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
        }

        /// <summary>
        /// Returns -1 when the item is not in the list.
        /// </summary>
        public int IndexOf(ShapeDataName value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// index may range from 0 to Count; other values throw ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int index, ShapeDataName value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// CollectionBase throws ArgumentException when the item is not found, rather than ignoring
        /// it.
        /// </summary>
        public void Remove(ShapeDataName value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Each item writes its own data into ShapeDataSet, in list order; this method does not
        /// change the data set itself.
        /// </summary>
        public void Save(ShapeDS ShapeDataSet)
        {
            IEnumerator enumerator = default(IEnumerator);
            try
            {
                enumerator = GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ShapeDataName xName = (ShapeDataName) enumerator.Current;
                    xName.Save(ShapeDataSet);
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
        }

        // Properties
        [SpecialName]
        public ShapeDataName get_Item(int index)
        {
            // Accessor for the Item indexer. An index outside 0 to Count-1 throws
            // ArgumentOutOfRangeException.
            return (ShapeDataName) List[index];
        }

        /// <summary>
        /// Writes through List, so the same null check as Add applies.
        /// </summary>
        [SpecialName]
        public void set_Item(int index, ShapeDataName value)
        {
            List[index] = value;
        }

        // Fields
        public const string ClassId = "7C6BE71C-5F1C-49b8-950C-26A561CED24C";
        public const string EventsId = "900531E5-12DB-4b30-8C1B-E6AC863C55A7";
        /// <summary>
        /// Set by Dispose(bool) so that a second call does nothing.
        /// </summary>
        private bool disposedValue;
        public const string InterfaceId = "EE2AF4FB-6D3D-4841-8A8F-7EE4682AEFA2";

        /// <summary>
        /// COM clients bind to this interface by InterfaceId. Late-bound callers call its members
        /// by the DispId numbers below, so changing a number breaks those callers.
        /// </summary>
        [Guid(InterfaceId), ComVisible(true)]
        public interface _ShapeDataNameCollection
        {
            // Methods
            [DispId(1)]
            void Dispose();
            [DispId(2)]
            void Add(ShapeDataName value);
            [DispId(3)]
            bool Contains(ShapeDataName value);
            [DispId(4)]
            void CopyTo(Array array, int iStartIndex);
            [DispId(5)]
            int IndexOf(ShapeDataName value);
            [DispId(6)]
            void Insert(int index, ShapeDataName value);
            [DispId(8)]
            void Remove(ShapeDataName value);
            [DispId(9)]
            void Copy(ShapeDataNameCollection Other);
            [DispId(10)]
            void Copy(ShapeDataNameWorkerCollection Other);
            [DispId(11)]
            void Copy(ShapeDS.tasShapeNameDataTable Other);
            [DispId(12)]
            void Copy(ShapeDS.tasShapeNameDataTable Other, int BldgCodeKey, string CompanyID, int JobKey);
            [DispId(13)]
            void Save(ShapeDS ShapeDataSet);
        }
    }
}
