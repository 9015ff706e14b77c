/*
 * Keeps an ordered, typed list of ShapeDataFlag objects on CollectionBase and publishes it to COM
 * through the nested _ShapeDataFlagCollection interface. Items come from Add and Insert, or from
 * the Copy overloads, which wrap each entry of another flag collection, a FlagCollection, a typed
 * flag table or a row array in a new ShapeDataFlag. The source-taking constructors call the
 * parameterless one first and then the matching Copy. Save and the ShpNameKey setter visit the
 * elements in list order to persist them or assign them a shared key.
 */
using System;
using System.Collections;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Shape.Collections;

namespace welvaLix.PC.Shape.ShapeData
{
    [System.Runtime.InteropServices.Guid("6858898A-5E00-47b9-B317-C5B93828ECF1"), Microsoft.VisualBasic.ComClass(ShapeDataFlagCollection.ClassId, ShapeDataFlagCollection.InterfaceId, ShapeDataFlagCollection.EventsId), System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ShapeDataFlagCollection : CollectionBase, ShapeDataFlagCollection._ShapeDataFlagCollection, IDisposable
    {

        #region  GUIDs 

        /// <summary>
        /// Supplied to the ComClass attribute, these constants fix the registered identities of the
        /// class, its interface and its events.
        /// </summary>
        public const string ClassId = "6858898A-5E00-47b9-B317-C5B93828ECF1";
        public const string InterfaceId = "96123B07-9A22-4a28-AE85-233B8006579B";
        public const string EventsId = "8C47E830-1B87-4e17-934A-9DF7D7B19241";

        #endregion 

        #region  IDisposable Implementation 

        /// <summary>
        /// Flips to true on the first Dispose, which makes every repeat call a no-op.
        /// </summary>
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (ShapeDataFlag i in this)
                    {
                    }
                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Once disposal is explicit, the runtime is told to skip any finalizer for this
            // object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the IDisposable and the COM interface entry points delegate here, so one guard
        /// covers all three routes.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
        }

        void ShapeDataFlagCollection._ShapeDataFlagCollection.Dispose()
        {
            Dispose();
        }

        #endregion 

        #region  Methods 

        public void Add(ShapeDataFlag value)
        {
            // A null value is rejected by CollectionBase validation with ArgumentNullException;
            // the same flag object may be added more than once.
            List.Add(value);
        }

        public bool Contains(ShapeDataFlag value)
        {
            // Equality is whatever the element type's Equals defines.
            return List.Contains(value);
        }

        /// <summary>
        /// The elements are ShapeDataFlag objects, so copying them fails at run time with an
        /// invalid cast unless the array can hold them.
        /// </summary>
        public void CopyTo(Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(ShapeDataFlag value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, ShapeDataFlag value)
        {
            // Valid positions run from 0 through Count inclusive; Count appends, and anything else
            // raises ArgumentOutOfRangeException.
            List.Insert(index, value);
        }

        public ShapeDataFlag this[int index]
        {
            get
            {
                return (ShapeDataFlag)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public void Remove(ShapeDataFlag value)
        {
            // Removing a value that is not present raises ArgumentException from CollectionBase.
            List.Remove(value);
        }

        /// <summary>
        /// Write-only and not remembered: each current element is given the key, while items added
        /// afterwards are unaffected. With no elements, nothing happens.
        /// </summary>
        public int ShpNameKey
        {
            set
            {
                foreach (ShapeDataFlag i in this)
                    i.ShpNameKey = value;
            }
        }

        /// <summary>
        /// Adds to whatever is already held instead of clearing first. Calling it with this very
        /// collection fails with InvalidOperationException, since the list grows during its own
        /// enumeration.
        /// </summary>
        public void Copy(ShapeDataFlagCollection Other)
        {
            foreach (ShapeDataFlag d in Other)
                Add(new ShapeDataFlag(d));
        }

        public void Copy(welvaLix.PC.Shape.Collections.FlagCollection Other)
        {
            foreach (ShapeFlag s in Other)
                Add(new ShapeDataFlag(s));
        }

        public void Copy(ShapeDS.tasShapeFlagDataTable Other)
        {
            // One element per row, in the order the table enumerates them.
            foreach (ShapeDS.tasShapeFlagRow r in Other)
                Add(new ShapeDataFlag(r));
        }

        public void Copy(ShapeDS.tasShapeFlagRow[] Other)
        {
            foreach (var r in Other)
                Add(new ShapeDataFlag(r));
        }

        public ShapeDataFlagCollection() : base()
        {
            disposedValue = false;
        }

        /// <summary>
        /// Running this() first resets disposedValue, and then Copy fills the empty list from the
        /// source.
        /// </summary>
        public ShapeDataFlagCollection(ShapeDataFlagCollection Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataFlagCollection(welvaLix.PC.Shape.Collections.FlagCollection Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataFlagCollection(ShapeDS.tasShapeFlagDataTable Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataFlagCollection(ShapeDS.tasShapeFlagRow[] Other) : this()
        {
            Copy(Other);
        }

        /// <summary>
        /// Persists each flag into the one dataset passed in, in list order; nothing is written
        /// when the list is empty.
        /// </summary>
        public void Save(ShapeDS ShapeDataSet)
        {
            foreach (ShapeDataFlag l in this)
                l.Save(ShapeDataSet);
        }

        #endregion

        #region  Interfaces 

        /// <summary>
        /// Its Guid equals InterfaceId, and the DispId values are the ids late-bound COM clients
        /// call, so they must stay stable.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.Guid("96123B07-9A22-4a28-AE85-233B8006579B")]
        public interface _ShapeDataFlagCollection
        {
            #region  Public Methods 
            [System.Runtime.InteropServices.DispId(1)]
            void Dispose();
            [System.Runtime.InteropServices.DispId(2)]
            void Add(ShapeDataFlag value);
            [System.Runtime.InteropServices.DispId(3)]
            bool Contains(ShapeDataFlag value);
            [System.Runtime.InteropServices.DispId(4)]
            void CopyTo(Array array, int iStartIndex);
            [System.Runtime.InteropServices.DispId(5)]
            int IndexOf(ShapeDataFlag value);
            [System.Runtime.InteropServices.DispId(6)]
            void Insert(int index, ShapeDataFlag value);
            [System.Runtime.InteropServices.DispId(8)]
            void Remove(ShapeDataFlag value);
            [System.Runtime.InteropServices.DispId(9)]
            int ShpNameKey { [System.Runtime.InteropServices.DispId(9)] set; }
            [System.Runtime.InteropServices.DispId(10)]
            void Copy(ShapeDataFlagCollection Other);
            [System.Runtime.InteropServices.DispId(11)]
            void Copy(welvaLix.PC.Shape.Collections.FlagCollection Other);
            [System.Runtime.InteropServices.DispId(12)]
            void Copy(ShapeDS.tasShapeFlagDataTable Other);
            [System.Runtime.InteropServices.DispId(13)]
            void Copy(ShapeDS.tasShapeFlagRow[] Other);
            [System.Runtime.InteropServices.DispId(14)]
            void Save(ShapeDS ShapeDataSet);
            #endregion 
        }

        #endregion
    }

}
