/*
 * A typed, COM-visible list of ShapeDataLocBC items built on CollectionBase, where each member
 * forwards to the inner IList and casts on reads. It can be filled from another collection, a
 * typed shape data table or an array of its rows; each source element is wrapped in a new
 * ShapeDataLocBC through the matching constructor. The ShpNameKey setter pushes one key onto every
 * item present at that moment, and Save hands the same ShapeDS to each item in list order.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using welvaLix.PC.Shape.DAL;

namespace welvaLix.PC.Shape.ShapeData
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComClass("4E0693C8-5133-4aac-B0B5-4A49AAD27404", "C8634A0B-38AB-446d-9AB0-06EBC0999AD9", "2BBE2BB8-D6C3-4cd5-B019-CF416027CEFA")]
	[System.Runtime.InteropServices.Guid("4E0693C8-5133-4aac-B0B5-4A49AAD27404")]
	public class ShapeDataLocBCCollection :
		CollectionBase, ShapeDataLocBCCollection._ShapeDataLocBCCollection, IDisposable
	{
		public const string ClassId = "4E0693C8-5133-4aac-B0B5-4A49AAD27404";
		public const string InterfaceId = "C8634A0B-38AB-446d-9AB0-06EBC0999AD9";
		public const string EventsId = "2BBE2BB8-D6C3-4cd5-B019-CF416027CEFA";
        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// The body runs only while disposedValue is false, so a second Dispose call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    ShapeDataLocBC ele;
                    foreach (ShapeDataLocBC tempLoopVar_ele in this)
                    {
                        ele = tempLoopVar_ele;
                        ele = null;
                    }
                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object once cleanup has run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the IDisposable and COM interface versions route to the public Dispose, so every
        /// caller shares one cleanup path.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
        }
        #endregion
        void _ShapeDataLocBCCollection.Dispose()
        {
            Dispose();
        }
        public void Add(ShapeDataLocBC value)
        {
            List.Add(value);
        }
        public bool Contains(ShapeDataLocBC value)
        {
            return List.Contains(value);
        }
        /// <summary>
        /// Passes the array to IList.CopyTo, so it must be able to take ShapeDataLocBC elements.
        /// </summary>
        public void CopyTo(Array array, int iStartIndex)
        {
            List.CopyTo((Array)array, iStartIndex);
        }
        public int IndexOf(ShapeDataLocBC value)
        {
            return List.IndexOf(value);
        }
        public void Insert(int index, ShapeDataLocBC value)
        {
            List.Insert(index, value);
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException when index is below zero or not below Count, as the
        /// inner list does.
        /// </summary>
        public ShapeDataLocBC get_Item(int index)
        {
            return (ShapeDataLocBC)List[index];
        }

        public void set_Item(int index, ShapeDataLocBC value)
        {
            List[index] = value;
        }
        public void Remove(ShapeDataLocBC value)
        {
            List.Remove(value);
        }
        /// <summary>
        /// Write-only: it sets the key on items already in the list, and items added later keep
        /// whatever key they carry.
        /// </summary>
        public int ShpNameKey
        {
            set
            {
                foreach (ShapeDataLocBC ele in this)
                {
                    ele.ShpNameKey = value;
                }
            }
        }
        /// <summary>
        /// Appends to the current contents rather than replacing them. Passing this same collection
        /// changes the list while it is being enumerated, so the loop throws
        /// InvalidOperationException.
        /// </summary>
        public void Copy(ShapeDataLocBCCollection Other)
        {
            foreach (ShapeDataLocBC ele in Other)
            {
                Add(new ShapeDataLocBC(ele));
            }
        }
        /// <summary>
        /// Wraps each typed row in the table in a new item, in the table's row order.
        /// </summary>
        public void Copy(ShapeDS.tasShapeLocBCDataTable Other)
        {
            foreach (ShapeDS.tasShapeLocBCRow ele in Other)
            {
                Add(new ShapeDataLocBC(ele));
            }
        }
        /// <summary>
        /// A null array makes the foreach throw before anything is added.
        /// </summary>
        public void Copy(ShapeDS.tasShapeLocBCRow[] Other)
        {
            foreach (ShapeDS.tasShapeLocBCRow ele in Other)
            {
                Add(new ShapeDataLocBC(ele));
            }
        }
        public ShapeDataLocBCCollection() : base()
        {
            this.disposedValue = false;
        }
        /// <summary>
        /// Each copying constructor first runs the parameterless one, so disposedValue starts false
        /// before Copy fills the list.
        /// </summary>
        public ShapeDataLocBCCollection(ShapeDataLocBCCollection Other) : this()
        {
            this.Copy(Other);
        }
        public ShapeDataLocBCCollection(ShapeDS.tasShapeLocBCDataTable Other) : this()
        {
            this.Copy(Other);
        }
        public ShapeDataLocBCCollection(ShapeDS.tasShapeLocBCRow[] Other) : this()
        {
            this.Copy(Other);
        }
        /// <summary>
        /// Items write into the shared ShapeDataSet one after another, so a failure in one item's
        /// Save leaves the items before it already saved.
        /// </summary>
        public void Save(ShapeDS ShapeDataSet)
        {
            foreach (ShapeDataLocBC ele in this)
            {
                ele.Save(ShapeDataSet);
            }
        }
		/// <summary>
		/// The DispId values are the numbers that late-bound COM callers bind to, so changing one
		/// breaks those callers.
		/// </summary>
		[System.Runtime.InteropServices.Guid("C8634A0B-38AB-446d-9AB0-06EBC0999AD9")]
		[ComVisible(true)]
		public interface _ShapeDataLocBCCollection
		{
			[DispId(1)]
			void Dispose();
			[DispId(2)]
			void Add(ShapeDataLocBC value);
			[DispId(3)]
			bool Contains(ShapeDataLocBC value);
			[DispId(4)]
			void CopyTo(Array array, int iStartIndex);
			[DispId(5)]
			int IndexOf(ShapeDataLocBC value);
			[DispId(6)]
			void Insert(int index, ShapeDataLocBC value);
			[DispId(8)]
			void Remove(ShapeDataLocBC value);
			[DispId(9)]
			int ShpNameKey { [DispId(9)] set; }
			[DispId(10)]
			void Copy(ShapeDataLocBCCollection Other);
			[DispId(11)]
			void Copy(ShapeDS.tasShapeLocBCDataTable Other);
			[DispId(12)]
			void Copy(ShapeDS.tasShapeLocBCRow[] Other);
			[DispId(13)]
			void Save(ShapeDS ShapeDataSet);
		}
	}
}
