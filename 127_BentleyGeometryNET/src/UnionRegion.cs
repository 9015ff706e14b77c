using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.GeometryNET.FfiHelpers;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// A region whose entries are curve bounded regions held in a native curve vector.
    /// </summary>
    /// <group>CurveVector</group>
    public partial class CurveBoundedRegionUnion :
        CurveBoundedRegion,
        IEnumerable<CurveBoundedRegion>,
        IDisposable
    {
        /// <summary>
        /// Pointer to the native curve vector; every read, search and removal goes through it, and
        /// each of them treats null as an empty collection.
        /// </summary>
        internal unsafe Bentley.CurveVector* m_native;
        unsafe Bentley.ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Finalizer path only: hands the native curve vector back to the release marshaller.
        /// Nothing happens when m_native is null.
        /// </summary>
        unsafe void FreeManagedWrapper()
            {
            Bentley.CurveVector* nativeCurveVector;
            if ((nativeCurveVector = m_native) == null)
                return;

            DllExtern.ReleaseRefCounted(m_marshaller, (Bentley.IRefCounted*)nativeCurveVector);
            }

      /// <summary>
      /// Convert a native entry to its managed wrapper. The base implementation returns null.
      /// </summary>
         internal virtual unsafe CurveBoundedRegion PromoteNativeEntryToWrappedType(Bentley.ICurvePrimitive* nativeCP)
            {
            // Subclasses override this to build the managed entry; with the base version GetAt and
            // Current return null even for valid indices.
            return null;
            }

         internal virtual unsafe Bentley.ICurvePrimitive* ConvertWrappedTypeToICurvePrimitiveP(CurveBoundedRegion wrapped)
         {
             // Subclasses override this; with the base version IndexOf always returns -1, so
             // Contains and Remove always fail.
             return null;
         }

         internal static unsafe Bentley.CurveVector* GetNativeCurveVectorP(CurveBoundedRegionUnion source, bool allowNull)
         {
             // Returns null only when allowNull is true and source is null; a null source with
             // allowNull false dereferences null.
             if (null == source && allowNull)
                 return null;

             return source.m_native;
         }

         /// <summary>
         /// does the Region represent an open path?
         /// </summary>
         public unsafe bool IsOpenPath { get { return DllExtern.norlaniaCurveVector_isOpenPath(m_native); } }
         
         /// <summary>
         /// does the Region represent a closed path?
         /// </summary>
         public unsafe bool IsClosedPath { get { return DllExtern.norlaniaCurveVector_isClosedPath(m_native); } }
         
         /// <summary>
         /// does the Region represent an area-enclosing parity region?
         /// </summary>
         public unsafe bool IsParityRegion { get { return DllExtern.norlaniaCurveVector_isParityRegion(m_native); } }
         
         /// <summary>
         /// does the Region represent an area union of closed boundaries (no holes).
         /// </summary>
         public unsafe bool IsUnionRegion { get { return DllExtern.norlaniaCurveVector_isUnionRegion(m_native); } }

         /// <summary>
         /// return an enumerator for the CurveVector entries
         /// </summary>
         public virtual System.Collections.IEnumerator RawGetEnumerator() { return ((IEnumerable<CurveBoundedRegion>)this).GetEnumerator(); }
         System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.RawGetEnumerator(); }
         /// <summary>
         /// return an strongly typed enumerator for the CurveVector entries
         /// </summary>
         public virtual IEnumerator<CurveBoundedRegion> GetEnumerator() { return new CurveBoundedRegionUnion.Enumerator(this); }
      /// <summary>
      /// Reads the native vector on each call rather than taking a snapshot, so entries removed
      /// during enumeration shorten the walk.
      /// </summary>
      class Enumerator :
         IEnumerator<CurveBoundedRegion>
         {
         public int m_index;
         public CurveBoundedRegionUnion m_managedCurveVector;
         private void FreeManagedWrapper()
            {
            m_managedCurveVector = null;
            }
         public Enumerator (CurveBoundedRegionUnion client)
            {
            m_managedCurveVector = client;
            m_index = -1;
            }

         object System.Collections.IEnumerator.Current
            {
             
            get
               {
               unsafe
                  {
                  Bentley.CurveVector* curveVectorP = m_managedCurveVector.m_native;
                  // The entry list sits 8 bytes into the native curve vector. The uint cast with
                  // the m_index >= 0 test rejects -1 and any index at or past the live count.
                  if (null != curveVectorP && m_index >= 0 && (uint)(m_index) < (uint)DllExtern.norlaniaCurveVector_getCount((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)curveVectorP + 8)))
                     {
                     return m_managedCurveVector.PromoteNativeEntryToWrappedType(DllExtern.CurvePrimitivePtr_get(DllExtern.bvector_pointer_const_at((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)curveVectorP + 8), (uint)m_index)));
                     }
                  }

               throw new System.Exception("Invalid Current index");
               }
            }
         /// <summary>
         /// Return the current enumerated pointer
         /// </summary>
         public virtual unsafe CurveBoundedRegion Current
            {
            get
               {
               Bentley.CurveVector* curveVectorP = m_managedCurveVector.m_native;
               if (null != curveVectorP && m_index >= 0 && (uint)(m_index) < (uint)DllExtern.norlaniaCurveVector_getCount((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)curveVectorP + 8)))
                  {
                  return m_managedCurveVector.PromoteNativeEntryToWrappedType(DllExtern.CurvePrimitivePtr_get(DllExtern.bvector_pointer_const_at((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)curveVectorP + 8), (uint)m_index)));
                  }

               throw new System.Exception("Invalid Current index");
               }
            }
         /// <summary>
         /// Move the enumerator forward one position
         /// </summary>
         /// <returns>false if no position is available to move to</returns>
         public virtual unsafe bool MoveNext()
            {
            Bentley.CurveVector* curveVectorP = m_managedCurveVector.m_native;
            if (null != curveVectorP)
               {
               int newPos = m_index + 1;
               // Compares against the live count each call, so MoveNext stops early if entries are
               // removed. A null native vector yields an empty enumeration.
               if ((uint)(newPos) < (uint)DllExtern.norlaniaCurveVector_getCount((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)curveVectorP + 8)))
                  {
                  m_index = newPos;
                  return true;
                  }
               }
            return false;
            }
         /// <summary>
         /// Reset the enumerator to an invalid position (index = -1)
         /// </summary>
         public virtual void Reset()
            {
            m_index = -1;
            }
         /// <summary>
         /// dispose the enumerator
         /// </summary>
         /// <param name="disposing"></param>
         protected virtual void Dispose (bool disposing)
            {
            // Only drops the reference to the collection; the enumerator owns no native memory.
            if (disposing)
               this.FreeManagedWrapper ();
            }
         #region IDisposable Members

         /// <summary>
         /// dispose the enumerator
         /// </summary>
         public void Dispose()
            {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            }

         #endregion
         }

         /// <summary>
         /// Return the number of entries in the CurveVector
         /// </summary>
         public virtual unsafe int Count 
            { 
            get 
               {
               Bentley.CurveVector* vectorP = m_native;
               // A null native vector reports 0 entries. The native count is narrowed to int.
               return (null == vectorP) ? 0 : (int)DllExtern.norlaniaCurveVector_getCount ((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)vectorP + 8)); 
               } 
            }
         
         /// <summary>
         /// Remove all entries from the CurveVector
         /// </summary>
         public virtual unsafe void Clear()
               {
               Bentley.CurveVector* vectorP = m_native;
               if (null != vectorP)
               {
                  DllExtern.norlaniaCurveVector_empty((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)vectorP + 8)); 
               }
            }
         
         /// <summary>
         /// returns false always for this type.
         /// </summary>
         public virtual bool IsReadOnly { get { return false; } }

         /// <summary>
         /// Returns entry at index in the CurveVector.
         /// </summary>
         public virtual unsafe CurveBoundedRegion GetAt (int index)
            {

            Bentley.CurveVector* vectorP = m_native;
                // Out-of-range or negative index and a null native vector all return null instead
                // of throwing.
                if (null != vectorP && index >= 0 && (uint)index < (uint)DllExtern.norlaniaCurveVector_getCount((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)vectorP + 8)))
               {
               Bentley.ICurvePrimitive* primitiveP = DllExtern.CurvePrimitivePtr_get(DllExtern.bvector_pointer_const_at((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)m_native + 8), (uint)index));
               return PromoteNativeEntryToWrappedType(primitiveP);
               }

            return null;
            }

         /// <summary>
         /// removes the first arg found the CurveVector
         /// </summary>
         /// <returns>true if the object was found and removed</returns>
         [return: MarshalAs(UnmanagedType.U1)]
         public virtual bool Remove (CurveBoundedRegion target)
            {
            // Removes only the first match; IndexOf compares native pointers.
            int index = IndexOf (target);
            if (-1 != index)
               {
               RemoveAt (index);
               return true;
               }
            return false;
            }

         /// <summary>
         /// Remove the value at index from the CurveVector
         /// </summary>
         public virtual unsafe void RemoveAt (int index)
                 {

                 Bentley.CurveVector* vectorP = m_native;
                if (null != vectorP && index >= 0 && (uint)index < (uint)DllExtern.norlaniaCurveVector_getCount((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)vectorP + 8)))
                     {
                     // Address of entry index = begin + index * entry size; for example, index 2
                     // gives begin + 16 on a 64-bit process. Invalid indices are ignored silently.
                     DllExtern.bvector_pointer_erase((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)m_native + 8), (Bentley.CurvePrimitivePtr*)((byte*)DllExtern.bvector_pointer_begin((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)m_native + 8)) + index * sizeof (Bentley.CurvePrimitivePtr)));
                     }
                 }
         
         /// <summary>
         /// returns true if the first argument is found in the CurveVector
         /// </summary>
         [return: MarshalAs(UnmanagedType.U1)]
         public virtual bool Contains (CurveBoundedRegion target)
            {
            return -1 != IndexOf (target);
            }
         
         /// <summary>
         /// returns the index of the first argument in the CurveVector
         /// </summary>
         public virtual unsafe int IndexOf (CurveBoundedRegion managedTarget)
            {
            if (null != m_native && null != managedTarget)
               {
               Bentley.ICurvePrimitive* nativeCurveP = ConvertWrappedTypeToICurvePrimitiveP (managedTarget);
               if (null != nativeCurveP)
                  {
                  var vectorP = m_native;
                  uint i;
                  uint n = DllExtern.norlaniaCurveVector_getCount((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)vectorP + 8));
                  for (i = 0; i < n; ++i)
                     {
                     Bentley.ICurvePrimitive* candidateP = DllExtern.CurvePrimitivePtr_get(DllExtern.bvector_pointer_const_at((Bentley.Bstdcxx.CurvePrimitivePtrVector*)((byte*)vectorP + 8), i));
                     // Identity match on the native primitive pointer, not geometric equality.
                     if (candidateP == nativeCurveP)
                        {
                        return (int)i;
                        }
                     }
                  }
               }

            return -1;
            }

         /// <summary>
         /// dispose of the client side resource
         /// </summary>
         /// <param name="disposing">true if called from the Dispose() method, false if called from the object's finalizer</param>
         [HandleProcessCorruptedStateExceptions]
         protected virtual void Dispose (bool disposing)
            {
            if (disposing)
               {
               // Explicit Dispose goes through DisposeManagedWrapper; the finalizer path calls
               // FreeManagedWrapper directly.
               this.DisposeManagedWrapper ();
               }
            else
               {
               this.FreeManagedWrapper();
               }
            }

         /// <summary>
         /// release the native resource when the object is collected
         /// </summary>
         ~CurveBoundedRegionUnion()
            {
            this.Dispose(false);
            }

      #region IDisposable Members
         
         /// <summary>
         /// dispose of the client side resource
         /// </summary>
         public void Dispose()
            {
            this.Dispose(true);
            // The native release has already run, so the finalizer is suppressed to stop a second
            // release.
            GC.SuppressFinalize(this);
            }
         
         #endregion
      }

    /// <summary>
    /// A region formed as the union of its member regions.
    /// </summary>
    /// <group>CurveVector</group>
    public class UnionRegion : CurveBoundedRegionUnion
    {
        /// <summary>
        /// Return this CurveVector instance
        /// </summary>
        public override UnionRegion AsUnionRegion { get { return this; } }
    }
}
