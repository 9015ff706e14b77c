/*
 * Wraps an object array as an Object_Array, exposing indexed read and write, its length and the
 * underlying array itself.
 */
using System;
using System.Runtime.InteropServices;

namespace WellaNor
{
   [ComVisible(false)]
   public class CObject_Array : Object_Array
   {
      public CObject_Array(int Length)
      {
         mArray = new object[Length];
      }
      public CObject_Array(object[] Array)
      {
         mArray = Array;
      }
      public object this[int Index]
      {
         get
         {
            return mArray[Index];
         }
         set
         {
            mArray[Index] = value;
         }
      }

      public int Length
      {
         get { return mArray.Length; }
      }

      /// <summary>
      /// Returns the held array itself, not a copy, so caller edits show through the indexer.
      /// </summary>
      public object[] GetInterface()
      {
         return mArray;
      }

      private object[] mArray;
   }
}
