/*
 * Keeps an ordered list of RebarShapeVertex objects on top of CollectionBase and exposes it to COM
 * through the nested _RebarShapeVertexCollection interface. The typed members pass straight to the
 * inner List. Copy and the copy constructor append a new vertex built from each source vertex.
 * Transform applies one matrix to every vertex, and PinSz reports the first positive pin size.
 * Disposing the collection disposes every vertex it holds.
 */
using System;
using System.Collections;

namespace welvaLix.PC.Shape.ShapeCompare
{
    [System.Runtime.InteropServices.Guid("4B59ABA9-39C3-4a7c-A42B-21EC60C7FFC3")]
    [Microsoft.VisualBasic.ComClass("4B59ABA9-39C3-4a7c-A42B-21EC60C7FFC3", "8C4030DE-BEE0-42bc-A8DB-6D9905A0E40D", "D7719320-333A-4507-940B-6B636EDAA9F4")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class RebarShapeVertexCollection : CollectionBase, RebarShapeVertexCollection._RebarShapeVertexCollection, IDisposable
    {

        // NOTE: the numbers below are GUIDs for COM interfaces
        public const string ClassId = "4B59ABA9-39C3-4a7c-A42B-21EC60C7FFC3";
        public const string InterfaceId = "8C4030DE-BEE0-42bc-A8DB-6D9905A0E40D";
        public const string EventsId = "D7719320-333A-4507-940B-6B636EDAA9F4";

        #region " IDisposable Support "

        /// <summary>
        /// Makes Dispose(bool) do its work at most once; it becomes true after the first call even
        /// when disposing is false.
        /// </summary>
        bool disposedValue;

        // This code added by Visual Basic to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Each held vertex is disposed, but the list is not cleared, so the disposed
                    // vertices can still be reached through the collection.
                    foreach (RebarShapeVertex Inner in this) {
							Inner.Dispose();
						}
                }
            }
            disposedValue = true;
        }

        // This code added by Visual Basic to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// The COM and IDisposable entry points both go through the public Dispose, so each path
        /// does the same one-time cleanup.
        /// </summary>
        void RebarShapeVertexCollection._RebarShapeVertexCollection.Dispose()
        {
            Dispose();
        }

        void System.IDisposable.Dispose()
        {
            Dispose();
        }

        public void Add(RebarShapeVertex value)
        {
            List.Add(value);
        }

        public bool Contains(RebarShapeVertex value)
        {
            return List.Contains(value);
        }

        public void CopyTo(System.Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(RebarShapeVertex value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, RebarShapeVertex value)
        {
            List.Insert(index, value);
        }

        public new RebarShapeVertex this[int index]
        {
            get { return (RebarShapeVertex)List[index]; }
            set { List[index] = value; }
        }

        public void Remove(RebarShapeVertex value)
        {
            List.Remove(value);
        }

        public void Copy(RebarShapeVertexCollection Other)
        {
			
			// Appends rather than replaces, so copying 3 vertices into a collection that holds 2
			// leaves 5. Each added item is a new RebarShapeVertex built from the source vertex,
			// not the same reference.
			foreach (RebarShapeVertex Inner in Other) {
				Add(new RebarShapeVertex(Inner));
			}
        }

        public RebarShapeVertexCollection()
        {
            disposedValue = false;
        }

        public RebarShapeVertexCollection(RebarShapeVertexCollection Other) : this()
        {
            Copy(Other);
        }

        public void Transform(ref Graphics.Matrix3D Mat)
        {
			
			// The same matrix, passed by reference, is applied to each vertex in list order.
			foreach (RebarShapeVertex Inner in this) {
				Inner.Transform(ref Mat);
			}
        }

        public double PinSz()
        {
            double old_PinSz = 0;
			// Stops at the first vertex whose PinSz is above zero. For values 0, 12, 16 it returns
			// 12. An empty collection, or one with no positive value, returns 0.
			foreach (RebarShapeVertex Inner in this) {
				if (Inner.PinSz > 0) {
					old_PinSz = Inner.PinSz;
					break;
				}
			}

            return old_PinSz;
        }

        /// <summary>
        /// The DispId values fix each member's dispatch number for late-bound COM callers, so
        /// changing them changes what existing clients call.
        /// </summary>
        [System.Runtime.InteropServices.Guid("8C4030DE-BEE0-42bc-A8DB-6D9905A0E40D")]
		[System.Runtime.InteropServices.ComVisible(true)]
		public interface _RebarShapeVertexCollection
        {
            [System.Runtime.InteropServices.DispId(1)]
            void Dispose();
            [System.Runtime.InteropServices.DispId(2)]
            void Add(RebarShapeVertex value);
            [System.Runtime.InteropServices.DispId(3)]
            bool Contains(RebarShapeVertex value);
            [System.Runtime.InteropServices.DispId(4)]
            void CopyTo(System.Array array, int iStartIndex);
            [System.Runtime.InteropServices.DispId(5)]
            int IndexOf(RebarShapeVertex value);
            [System.Runtime.InteropServices.DispId(6)]
            void Insert(int index, RebarShapeVertex value);
            [System.Runtime.InteropServices.DispId(8)]
            void Remove(RebarShapeVertex value);
            [System.Runtime.InteropServices.DispId(9)]
            void Copy(RebarShapeVertexCollection Other);
            [System.Runtime.InteropServices.DispId(10)]
            void Transform(ref Graphics.Matrix3D Mat);
            [System.Runtime.InteropServices.DispId(11)]
            double PinSz();
        }
    }
}
