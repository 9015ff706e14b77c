using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    ///<summary> This class is a wrapper of BitMask, which is a faster alternative to a vector of bool values. </summary>
	/// 
    public unsafe class Bitmask
	{

		private unsafe Bentley.DgnPlatform.BitMask* m_native;


		internal static unsafe Bentley.DgnPlatform.BitMask* GetNativeBitmaskP (Bitmask managed, bool allowNull)
		{
			if (null == managed && allowNull)
			{
				return null;
			}
			// When allowNull is false, a null managed argument throws a NullReferenceException
			// here.
			return managed.m_native;
		}

		/// <summary>Constructor to wrap a native Bitmask peer</summary>
		/// 
		/// <param name="peer">Native Bitmask instance to be wrapped.</param>
		/// 
		/// <returns>None</returns>
		/// 
		internal unsafe Bitmask(Bentley.DgnPlatform.BitMask* peer)
		{
			m_native = peer;
		}

		/// <summary>
        /// Capacity is the max number of bits supported by the bitmask. 
        /// It may not be the same as the number of bits set.
        /// Must be a multiple of 32.
        /// Set will cause reallocation if necessary.
        /// </summary>
        public uint Capacity
        {
			get
			{
			return m_native->GetCapacity();
		}

			set
			{
			m_native->SetCapacity (value);
		}
	}


        /// <summary>
        /// The bit value to use when testing  bit beyond the current capacity.
        /// </summary>
        public bool DefaultBitValue
        {
			
			get
			{
			return m_native->GetDefaultBitValue();
		}

			set
			{
			m_native->SetDefaultBitValue (value);
		}
	}


        /// <summary>
        /// Returns number of bits set in this mask.
        /// </summary>
        /// 
        public uint NumberBitsSet
        {
			get
			{
			return m_native->GetNumberBitsSet();
		}
	}


		/// <summary>
		/// Create an instance of this class
		/// </summary>
        /// 
		public static unsafe Bitmask Create(bool defaultBitValue)
		{
			// Creates a new native mask and wraps it. Call Free when it is no longer needed.
			return WrapperHelper.ConvertBitmaskToManaged(Bentley.DgnPlatform.BitMask.Create(defaultBitValue));
		}

        /// <summary> 
		///  makes a clone of a given bitmask </summary>
        ///
		///<param name="source"> The bitmask to clone </param>
		///
		///<returns> The cloned bitmask </returns>
        ///
        public static unsafe Bitmask Clone(Bitmask source)
		{
			Bentley.DgnPlatform.BitMask* destination = Bentley.DgnPlatform.BitMask.Clone(source.m_native);
			// Keeps the source alive until the native clone has finished reading it.
			GC.KeepAlive(source);
			return WrapperHelper.ConvertBitmaskToManaged(destination);
		}

        /// <summary>
        /// Release the memory associated to this mask.
        /// </summary>
        ///
        public unsafe void Free()
        {
            // The pointer is not cleared after Free, so any later call on this wrapper uses
            // released memory.
            m_native->Free();
        }

	    /// <summary>
        /// If this mask does not have enough capacity, reallocate it.
        /// This may free current memory if necessary.
        /// </summary>
        ///
        ///<param name="numBits"> (IN) Number of bits required in the mask. </param>
		///
		///<returns> BSISUCCESS is mask capacity was successfully set. </returns>
        ///
        public unsafe StatusInt EnsureCapacity (uint numBits)
        {
			StatusInt status;
			// The native int result is copied straight into the status with no conversion.
			status.m_status = m_native->EnsureCapacity (numBits);
			return status;
        }
        
        
        /// <summary>
        /// Returns true if this mask has one or more bits in common with the testMask.
        /// </summary>
        /// 
        /// 
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool Test (Bitmask testMask)
        {
			bool result;
			// Copies the pointer first and then dereferences it; a null testMask throws here.
			Bentley.DgnPlatform.BitMask* testNative = testMask.m_native;
			result = m_native->Test (*testNative);
			GC.KeepAlive(testMask);
			return result;
		}

        /// <summary>
        /// Determine whether a bit is on or off.
        /// If outside the current capacity, return the flag's DefaultBitValue.
        /// </summary>
        ///
        /// 
        /// 
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool Test(uint bitIndex)
        {
			return m_native->Test(bitIndex);
		}
        
        
        /// <summary>
        /// Set a single bit, by bit index, to an explicit value.
        /// </summary>
        /// 
        /// <param name="bitIndex"> (IN) </param>
        /// 
		/// <param name="value"> (IN) value to be set for the bit </param>
        /// 
        public unsafe void SetBit ( uint bitIndex,   bool value)
        {
			m_native->SetBit (bitIndex, value);
		}
        
        
        /// <summary>
        /// Set a single bit, by bit index.
        /// EnsureCapacity is automatically called for bitIndex.
        /// </summary>
        ///
		///<param name="bitIndex"> (IN) Index of the bit to set </param>
        ///
		///<returns> BSIERROR if error </returns>
        ///
        public unsafe StatusInt Set (uint bitIndex)
        {
			StatusInt status;
			status.m_status = m_native->Set (bitIndex);
			return status;
		}

        /// <summary>
        /// Turn on all valid bits. 
        /// </summary>
        ///
        public unsafe void SetAll ()
        {
			m_native->SetAll ();
		}
        
        
        /// <summary>
        /// Clear a single bit, by bit index.  
        /// Ignores index beyond current capacity.
        /// </summary>
        ///
		///<param name="bitIndex"> (IN) Index of the bit to clear </param>
        ///
		///<returns> BSIERROR if error </returns>
        ///
        public unsafe StatusInt Clear (uint bitIndex)
        {
			StatusInt status;
			status.m_status = m_native->Clear (bitIndex);
			return status;
		}
        
        
        /// <summary>
        /// Turn off all valid bits.
        /// </summary>
        /// 
        public unsafe void ClearAll()
        {
			m_native->ClearAll();
		}
        
        
        /// <summary>
        /// Invert a full byte, by byte index.  
        /// Ignores index beyond current capacity.
        /// </summary>
        /// 
        /// <param name="bitIndex"> (IN) Index of the bit to invert </param>
        /// 
        /// <returns> BSIERROR if error </returns>
        /// 
        public unsafe StatusInt Invert (uint bitIndex)
        {
			StatusInt status;
			status.m_status = m_native->Invert (bitIndex);
			return status;
		}
        
        
        /// <summary>
        /// Invert all bits in the mask.
        /// </summary>
        /// 
        /// 
        public unsafe void InvertAll ()
        {
			m_native->InvertAll ();
		}
        
        
        /// <summary>
        /// Or specified mask into this mask.
        /// </summary>
        /// 
        public unsafe void Or (Bitmask rhs)
        {
			m_native->Or (rhs.m_native);
			// Keeps rhs alive so its native mask is not finalized during the native operation. The
			// same pattern is used in each binary operation below.
			GC.KeepAlive(rhs);
		}
        
        /// <summary>
        /// And specified mask into this mask.
        /// </summary>
        ///
        public unsafe void And (Bitmask rhs)
        {
			m_native->And (rhs.m_native);
			GC.KeepAlive(rhs);
		}
        
        
        /// <summary>
        /// Exclusive Or specified mask into this mask.
        /// </summary>
        /// 
        public unsafe void XOr (Bitmask rhs)
        {
			m_native->XOr (rhs.m_native);
			GC.KeepAlive(rhs);
		}
        
        
        /// <summary>
        /// Exclusive NAnd specified mask into this mask.   Resulting bits are the inverse of what would happen with XOr
        /// </summary>
        /// 
        /// 
        public unsafe void NAnd (Bitmask rhs)
        {
			m_native->NAnd (rhs.m_native);
			GC.KeepAlive(rhs);
		}
        
        /// <summary>
        /// Exclusive NOr specified mask into this mask. Resulting bits are the inverse of what would happen with XOr.
        /// </summary>
        ///
        public unsafe void NOr (Bitmask rhs)
        {
			m_native->NOr (rhs.m_native);
			GC.KeepAlive(rhs);
		}
        
        
        /// <summary>
        /// Copy bits from another bitmask.
        /// </summary>
        ///
        /// 
        public unsafe StatusInt SetFromBitmask (Bitmask source)
        {
			StatusInt status;
			int result;
			Bentley.DgnPlatform.BitMask* sourceNative = source.m_native;
            result = m_native->SetFromBitmask (*sourceNative);
			GC.KeepAlive(source);
			status.m_status = result;
			return status;
		}
        
        
        /// <summary>
        /// Test if two bit patterns are equal.
        /// </summary>
        ///
        /// 
		/// 
        /// 
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool IsEqual (Bitmask other)
        {
			Bentley.DgnPlatform.BitMask* otherNative;
			// Only this comparison accepts a null argument; it passes a null native pointer for
			// the native side to handle.
			if( null == other)
			{
				otherNative = null;	
			}
			else
			{
				otherNative = other.m_native;
			}
			bool isEqual = m_native->IsEqual (otherNative);
            GC.KeepAlive(other);
			return isEqual;
		}
        
        
        /// <summary>
        /// Test if any bit is on.
        /// </summary>
        ///
        /// 
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe bool AnyBitSet ()
        {
			return m_native->AnyBitSet();
		}
        
        
        /// <summary>
        /// DO NOT USE WITH INVERTED BITMAP! - only the part of the bitmap that the rhs covers returns inverted results.  anding with inverted map will zero rest of bitmap!!!
        /// Do a bitwise binary logical operation  with another mask. If the capacities do not match, the shorter is logically extended with 
        /// its DefaultBitValue. That means the result will have the length of the larger mask. 
        /// </summary>
        ///
        /// 
        /// 
        public unsafe void LogicalOperation (Bitmask rhs, BitmaskOperation operation)
        {
			// The managed operation enum is cast to the native enum, so their numeric values must
			// match.
			m_native->LogicalOperation (rhs.m_native, (Bentley.DgnPlatform.BitMaskOperation)operation);
			GC.KeepAlive(rhs);
		}
    }

}
