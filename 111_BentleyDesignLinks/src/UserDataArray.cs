/*
 * Wraps an ArrayList as an ordered, growable collection of IUserData entries with typed count,
 * read, insert, append, remove and search methods. Entries may repeat or be null, and they keep
 * the order in which they were placed.
 */
using System;
using System.Collections;


namespace Bentley.DesignLinks
{
	//**************************************************************
	// !>>*T
	// class    : UserDataArray
	// purpose  : IUserData array class for providing dynamic array
	//            operation to interop
	//**************************************************************
	internal class UserDataArray
	{
		//********************************************************
		// one data member of the class.
		//********************************************************
    private System.Collections.ArrayList m_array;
		
		//**************************************************************
		// !>>*LinkCollection
		// class    : UserDataArray
		// purpose  : constructor of the class
		//**************************************************************
		public UserDataArray()
		{
      m_array = new System.Collections.ArrayList();
		}

    public int Count
    {
      get { return m_array.Count; }
    }

    public IUserData GetEntry( int iChild )
    {
      // Throws ArgumentOutOfRangeException for an index below 0 or not less than Count.
      return (IUserData)m_array[iChild];
    }
    
    public void Insert( int iChild, IUserData entry )
    {
      // iChild may equal Count to append; otherwise the entry at iChild and those after it shift
      // up by one.
      m_array.Insert( iChild, entry );
    }

    public void Add( IUserData entry )
    {
      m_array.Add( entry );
    }

    public void RemoveAt( int iChild )
    {
      m_array.RemoveAt( iChild );
    }

    public bool Contains( IUserData entry )
    {
      // Matches with Equals, scanning entries in order until the first hit.
      return m_array.Contains( entry );
    }

    public int IndexOf( IUserData entry )
    {
      return m_array.IndexOf( entry );
    }

    public bool IsEmpty()
    {
      return ( 0 >= m_array.Count ) ? true : false;
    }

	}
}
