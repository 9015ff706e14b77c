/*
 * Keeps ITreeChangeHandler entries in an ordered ArrayList and exposes typed count, read, insert,
 * append, remove and search methods over it. Entries may repeat or be null, and their positions
 * change as others are inserted or removed before them.
 */
using System;
using System.Collections;


namespace Bentley.DesignLinks
{
	//**************************************************************
	// !>>*T
	// class    : TreeChangeHandlerArray
	// purpose  : ITreeChangeHandler array class for providing dynamic array
	//            operation to interop
	//**************************************************************
	internal class TreeChangeHandlerArray
	{
		//********************************************************
		// one data member of the class.
		//********************************************************
    private System.Collections.ArrayList m_array;
		
		//**************************************************************
		// !>>*LinkCollection
		// class    : TreeChangeHandlerArray
		// purpose  : constructor of the class
		//**************************************************************
		public TreeChangeHandlerArray()
		{
      m_array = new System.Collections.ArrayList();
		}

    public int Count
    {
      get { return m_array.Count; }
    }

    public ITreeChangeHandler GetEntry( int iChild )
    {
      // An index outside the stored range makes ArrayList throw ArgumentOutOfRangeException.
      return (ITreeChangeHandler)m_array[iChild];
    }

    public void Insert( int iChild, ITreeChangeHandler entry )
    {
      // Accepts iChild from 0 to Count, where Count appends; entries from iChild onward move up by
      // one.
      m_array.Insert( iChild, entry );
    }

    public void Add( ITreeChangeHandler entry )
    {
      m_array.Add( entry );
    }

    public void RemoveAt( int iChild )
    {
      m_array.RemoveAt( iChild );
    }

    public bool Contains( ITreeChangeHandler entry )
    {
      return m_array.Contains( entry );
    }

    public int IndexOf( ITreeChangeHandler entry )
    {
      return m_array.IndexOf( entry );
    }

    public bool IsEmpty()
    {
      // Count cannot be negative, so this reports true only for an empty list.
      return ( 0 >= m_array.Count ) ? true : false;
    }

	}
}
