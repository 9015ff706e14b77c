/*
 * Holds IUserDataHandler references in one ArrayList, giving typed, index-based access along with
 * insert, append, remove-by-index and lookup calls. Since only IUserDataHandler values are
 * written, every entry read back is such a handler or null, and duplicates are kept.
 */
using System;
using System.Collections;


namespace Bentley.DesignLinks
{
	//**************************************************************
	// !>>*T
	// class    : UserDataHandlerArray
	// purpose  : IUserDataHandler array class for providing dynamic array
	//            operation to interop
	//**************************************************************
	internal class UserDataHandlerArray
	{
		//********************************************************
		// one data member of the class.
		//********************************************************
    private System.Collections.ArrayList m_array;
		
		//**************************************************************
		// !>>*LinkCollection
		// class    : UserDataHandlerArray
		// purpose  : constructor of the class
		//**************************************************************
		public UserDataHandlerArray()
		{
      m_array = new System.Collections.ArrayList();
		}

    public int Count
    {
      get { return m_array.Count; }
    }

    public IUserDataHandler GetEntry( int iChild )
    {
      // An index outside 0 to Count minus 1 makes ArrayList throw ArgumentOutOfRangeException.
      return (IUserDataHandler)m_array[iChild];
    }
    
    public void Insert( int iChild, IUserDataHandler entry )
    {
      m_array.Insert( iChild, entry );
    }

    public void Add( IUserDataHandler entry )
    {
      m_array.Add( entry );
    }

    public void RemoveAt( int iChild )
    {
      // Entries after the removed one shift down; removing index 1 of four moves old indexes 2 and
      // 3 to 1 and 2.
      m_array.RemoveAt( iChild );
    }

    public bool Contains( IUserDataHandler entry )
    {
      return m_array.Contains( entry );
    }

    public int IndexOf( IUserDataHandler entry )
    {
      // Finds the first entry equal by Equals, returning -1 when none matches.
      return m_array.IndexOf( entry );
    }

    public bool IsEmpty()
    {
      return ( 0 >= m_array.Count ) ? true : false;
    }

	}
}
