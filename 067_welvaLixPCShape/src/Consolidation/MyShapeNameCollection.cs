using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Runtime.InteropServices;
using welvaLix.PC.Shape.Graphics;
using ShapeDAL = welvaLix.PC.Shape.DAL;


namespace welvaLix.PC.Shape.Consolidation
{
    /// <summary>
    /// Container used to hold MyShapeName objects for consolidation information.
    /// </summary>
    [Guid("7D0C1E72-5DA0-465d-947E-638B03553A47")]
    public class MyShapeNameCollection : CollectionBase
    {
        /// <summary>
        /// Must match the Guid attribute on the class, since COM clients bind to this class by that
        /// value.
        /// </summary>
        public const string GuidDef = "7D0C1E72-5DA0-465d-947E-638B03553A47";

        private string m_ConnectionString = string.Empty;

        /// <summary>
        /// Add a MyShapeName object to the collection.
        /// </summary>
        /// <param name="value">The MyShapeName object to add.</param>
        public void Add(MyShapeName value)
        {
           List.Add(value);
            return;
        }

        /// <summary>
        /// Determines whether the collection contains a specific MyShapeName object.
        /// </summary>
        /// <param name="value">The MyShapeName object to locate.</param>
        /// <returns>true if value is found; otherwise, false.</returns>
        public bool Contains(MyShapeName value)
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
        public int IndexOf(MyShapeName value)
        {
            // Find the zero-based index of item in the List.
            return (List.IndexOf(value));
        }

        /// <summary>
        /// Returns the zero-based index of item in the List
        /// </summary>
        /// <param name="value">The Shape Name Key in the List</param>
        /// <returns>The zero-based index of item in the List, if item is found; otherwise, -1.</returns>
        public int IndexOf(int ShpNameKey)
        {
            // Linear scan that returns the first shape whose key matches. With duplicate keys,
            // later ones are never found by key.
            int i = 0;

            for (i = 0; i <= Count - 1; i++)
            {
                if (this[i].ShpNameKey == ShpNameKey)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Inserts an item into the  MyShapeNameCollection object at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The MyShapeName object to insert.</param>
        public void Insert(int index, MyShapeName value)
        {
            //  Insert a MyShapeName at a particular place.
            List.Insert(index, value);  
            return;
        }

        /// <summary>
        /// Provides an index into the collection of MyShapeName objects.
        /// </summary>
        public MyShapeName this[int index]
        {
            get
            {
                return ((MyShapeName)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the  MyShapeNameCollection object.
        /// </summary>
        /// <param name="value">The MyShapeName object to remove from the MyShapeNameCollection.</param>
        public void Remove(MyShapeName value)
        {
            List.Remove(value);
            return;
        }

        public string ConnectionString
        {
            get
            {
                return m_ConnectionString;
            }
            set
            {
                m_ConnectionString = value;
                return;
            }
        }

        public MyShapeNameCollection() : base()
        {
            m_ConnectionString = string.Empty;
        }

        /// <summary>
        /// Builds a shape from its stored record and appends it. The optional strings default to
        /// empty and the counts to zero when a caller omits them.
        /// </summary>
        public void AddShape(int ShpNameKey, string BldgCodeID = "", string BldgCodeVerID = "", string JobID = "",
                             int RelUseCount = 0, int LibUseCount = 0)
        {
            IShapeCreateModify ShapeEdit;
            MyShapeName ts = new MyShapeName();
            ShapeEdit = ts;
            // Set before GetShapeInfo so that loading the shape does not generate legs on the fly.
            ShapeEdit.PreventOnTheFlyLegs = true;
            // The connection must be set before GetShapeInfo, which loads the shape for
            // ShpNameKey.
            ts.ConnectionString = ConnectionString;
            ts.UML = "I";
            ts.GetShapeInfo(ShpNameKey);
            ts.BldgCodeID = BldgCodeID;
            ts.BldgCodeVerID = BldgCodeVerID;
            ts.JobID = JobID;
            ts.RelUseCount = RelUseCount;
            ts.LibUseCount = LibUseCount;
            // Runs after the code, version, job and counts are set, so the collections load with
            // those values in place.
            ts.LoadBLLCollections();
            Add(ts);
            return;
        }

        /// <summary>
        /// Removes the shape from this collection and then deletes its row through the table
        /// adapter.
        /// </summary>
        public void DeleteShape(int ShpNameKey)
        {
            int i = 0;

            i = IndexOf(ShpNameKey);

            // A key that is not in the collection returns without touching the database, so
            // nothing is deleted for a shape that was never loaded here.
            if (i < 0)
            {
                return;
            }

            // The in-memory entry is removed before the delete runs. If the delete throws, the
            // shape is already gone from the collection.
            RemoveAt(i);

            ShapeDAL.ShapeDSTableAdapters.ShapeDataAdapter SDTA = new ShapeDAL.ShapeDSTableAdapters.ShapeDataAdapter(ConnectionString);

            SDTA.Delete(ShpNameKey);

            SDTA = null;

            return;
        }
    }
}
