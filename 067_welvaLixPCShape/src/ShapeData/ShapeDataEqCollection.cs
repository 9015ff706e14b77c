/*
 * Keeps an ordered, typed list of ShapeDataEq objects on top of CollectionBase and exposes it to
 * COM through the nested _ShapeDataEqCollection interface with fixed dispatch ids. Elements arrive
 * one at a time through Add and Insert, or in bulk through the Copy overloads, which build a new
 * ShapeDataEq from each item of another collection, a rule collection, a typed data table or a row
 * array. The constructors that take a source run the matching Copy after the parameterless
 * constructor. Save and the ShpNameKey setter then walk the list in order, and IndexOfEquation
 * searches it by equation text.
 */
using System;
using System.Collections;
using welvaLix.PC.Shape.Collections;
using welvaLix.PC.Shape.DAL;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.ShapeData
{
    [System.Runtime.InteropServices.Guid("B6949F19-E83B-4b70-A3F9-D76CED28055E"), Microsoft.VisualBasic.ComClass(ShapeDataEqCollection.ClassId, ShapeDataEqCollection.InterfaceId, ShapeDataEqCollection.EventsId), System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ShapeDataEqCollection : CollectionBase, ShapeDataEqCollection._ShapeDataEqCollection, IDisposable
    {

        #region  GUIDs 

        /// <summary>
        /// These constants feed the ComClass attribute, so the class, its COM interface and its
        /// events are registered under these fixed identifiers.
        /// </summary>
        public const string ClassId = "B6949F19-E83B-4b70-A3F9-D76CED28055E";
        public const string InterfaceId = "463C6E95-05C6-4efe-92E6-A8DFAB827615";
        public const string EventsId = "4A5F9539-BA74-40aa-9ACA-D8C79D11DA14";

        #endregion 

        #region  IDisposable Implementation 

        /// <summary>
        /// Set by the first Dispose call; any later call finds it true and skips the disposing
        /// branch.
        /// </summary>
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (ShapeDataEq i in this)
                    {
                    }
                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this instance once it has been disposed
            // explicitly.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// COM callers are routed to the same public Dispose, so they share the disposedValue guard
        /// with .NET callers.
        /// </summary>
        void ShapeDataEqCollection._ShapeDataEqCollection.Dispose()
        {
            Dispose();
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }

        #endregion 

        #region  Methods 

        public void Add(ShapeDataEq value)
        {
            // CollectionBase validates the value first, so null throws ArgumentNullException;
            // duplicates are accepted.
            List.Add(value);
        }

        public bool Contains(ShapeDataEq value)
        {
            // Matching follows the element type's Equals, not equation text; see IndexOfEquation
            // for a search by text.
            return List.Contains(value);
        }

        /// <summary>
        /// The list holds ShapeDataEq objects, so a destination that cannot hold them makes the
        /// copy throw an invalid cast.
        /// </summary>
        public void CopyTo(Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(ShapeDataEq value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, ShapeDataEq value)
        {
            // index may range from 0 to Count; inserting at Count appends, and any other value
            // throws ArgumentOutOfRangeException.
            List.Insert(index, value);
        }

        public ShapeDataEq this[int index]
        {
            get
            {
                return (ShapeDataEq)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public void Remove(ShapeDataEq value)
        {
            // CollectionBase throws ArgumentException when the value is not in the list.
            List.Remove(value);
        }

        /// <summary>
        /// The key is not stored in the collection, so only elements present at assignment receive
        /// it. Elements added later keep their own key, and an empty collection is left unchanged.
        /// </summary>
        public int ShpNameKey
        {
            set
            {
                foreach (ShapeDataEq i in this)
                    i.ShpNameKey = value;
            }
        }

        /// <summary>
        /// Appends rather than replaces: existing elements stay. Passing this same collection
        /// throws InvalidOperationException, because the list changes while it is being enumerated.
        /// </summary>
        public void Copy(ShapeDataEqCollection Other)
        {
            foreach (ShapeDataEq r in Other)
                Add(new ShapeDataEq(r));
        }

        public void Copy(welvaLix.PC.Shape.Collections.RuleCollection Other)
        {
            foreach (ShapeRule r in Other)
                Add(new ShapeDataEq(r));
        }

        public void Copy(ShapeDS.tasShapeEqDataTable Other)
        {
            // Each typed row becomes one element, added in the table's row order.
            foreach (ShapeDS.tasShapeEqRow r in Other)
                Add(new ShapeDataEq(r));
        }

        public void Copy(ShapeDS.tasShapeEqRow[] Other)
        {
            foreach (var r in Other)
                Add(new ShapeDataEq(r));
        }

        public ShapeDataEqCollection() : base()
        {
            disposedValue = false;
        }

        /// <summary>
        /// Chaining to the parameterless constructor clears the dispose flag before Copy fills the
        /// list.
        /// </summary>
        public ShapeDataEqCollection(ShapeDataEqCollection Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataEqCollection(welvaLix.PC.Shape.Collections.RuleCollection Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataEqCollection(ShapeDS.tasShapeEqDataTable Other) : this()
        {
            Copy(Other);
        }

        public ShapeDataEqCollection(ShapeDS.tasShapeEqRow[] Other) : this()
        {
            Copy(Other);
        }

        /// <summary>
        /// Each element writes itself into the same dataset in list order; an empty collection
        /// writes nothing.
        /// </summary>
        public void Save(ShapeDS ShapeDataSet)
        {
            foreach (ShapeDataEq q in this)
                q.Save(ShapeDataSet);
        }

        /// <summary>
        /// Uppercases both sides with the current culture and then compares them by binary value,
        /// so the match ignores case. For example, searching for "x+1" when index 2 holds "X+1"
        /// returns 2. The first match wins, -1 means none, and a null argument or element Equation
        /// throws NullReferenceException.
        /// </summary>
        public int IndexOfEquation(string Equation)
        {
            Equation = Equation.ToUpper();
            {
                // Holds the last valid index; for an empty collection it is -1, so the loop never
                // runs.
                int withBlock = Count - 1;
                for (int i = 0; i <= withBlock; i++)
                {
                    if (Operators.CompareString(this[i].Equation.ToUpper(), Equation, false) == 0)
                        return i;
                }
            }
            return -1;
        }

        #endregion

        #region  Interfaces 

        /// <summary>
        /// The Guid matches InterfaceId, and each DispId fixes a member's late-bound identity, so
        /// renumbering breaks callers that bind by id.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.Guid("463C6E95-05C6-4efe-92E6-A8DFAB827615")]
        public interface _ShapeDataEqCollection
        {
            #region  Public Methods 
            [System.Runtime.InteropServices.DispId(1)]
            void Dispose();
            [System.Runtime.InteropServices.DispId(2)]
            void Add(ShapeDataEq value);
            [System.Runtime.InteropServices.DispId(3)]
            bool Contains(ShapeDataEq value);
            [System.Runtime.InteropServices.DispId(4)]
            void CopyTo(Array array, int iStartIndex);
            [System.Runtime.InteropServices.DispId(5)]
            int IndexOf(ShapeDataEq value);
            [System.Runtime.InteropServices.DispId(6)]
            void Insert(int index, ShapeDataEq value);
            [System.Runtime.InteropServices.DispId(8)]
            void Remove(ShapeDataEq value);
            [System.Runtime.InteropServices.DispId(9)]
            int ShpNameKey { [System.Runtime.InteropServices.DispId(9)] set; }
            [System.Runtime.InteropServices.DispId(10)]
            void Copy(ShapeDataEqCollection Other);
            [System.Runtime.InteropServices.DispId(11)]
            void Copy(welvaLix.PC.Shape.Collections.RuleCollection Other);
            [System.Runtime.InteropServices.DispId(12)]
            void Copy(ShapeDS.tasShapeEqDataTable Other);
            [System.Runtime.InteropServices.DispId(13)]
            void Copy(ShapeDS.tasShapeEqRow[] Other);
            [System.Runtime.InteropServices.DispId(14)]
            void Save(ShapeDS ShapeDataSet);
            [System.Runtime.InteropServices.DispId(15)]
            int IndexOfEquation(string Equation);
            #endregion 
        }

        #endregion
    }

}
