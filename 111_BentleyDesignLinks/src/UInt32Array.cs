/*
 * Keeps a growable list of uint values by passing each call straight to an ArrayList, which stores
 * every value boxed as an object. Because only uint values can be added or inserted, searches and
 * removals always compare like with like.
 */
using System;
using System.Collections;


namespace Bentley.DesignLinks
{
	//**************************************************************
	// !>>*T
	// class    : UInt32Array
	// purpose  : UInt32 array class for providing dynamic array
	//            operation to interop
	//**************************************************************
	internal class UInt32Array
	{
		//********************************************************
		// one data member of the class. 
		//********************************************************
    private System.Collections.ArrayList m_array;
		
		//**************************************************************
		// !>>*LinkCollection
		// class    : UInt32Array
		// purpose  : constructor of the class
		//**************************************************************
		public UInt32Array()
		{
      m_array = new System.Collections.ArrayList();
		}

    public int Count
    {
      get { return m_array.Count; }
    }

    public void Insert( int iChild, uint value )
    {
      // Valid positions run from 0 to Count inclusive; inserting at Count appends, and any index
      // outside that range throws.
      m_array.Insert( iChild, value );
    }

    public void Add( uint value )
    {
      m_array.Add( value );
    }

    public void Remove( uint value )
    {
      // Only the first matching value is removed, and nothing happens if the value is absent.
      m_array.Remove( value );
    }

    public void RemoveAt( int iChild )
    {
      m_array.RemoveAt( iChild );
    }

    public bool Contains( uint value )
    {
      return m_array.Contains( value );
    }

    public int IndexOf( uint value )
    {
      // Returns -1 when the value is not present.
      return m_array.IndexOf( value );
    }

    public bool IsEmpty()
    {
      return ( 0 >= m_array.Count ) ? true : false;
    }

	}
}

/// <summary>
/// Holds one uint in a public field that code sharing the holder can read and replace.
/// </summary>
internal class __boxed_System_UInt32 {
    public uint val;
}
