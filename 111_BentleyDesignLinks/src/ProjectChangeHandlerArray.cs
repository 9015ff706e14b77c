/*
 * Stores IProjectChangeHandler references in one ArrayList, giving ordered, index-based access
 * plus insert, append, remove-by-index and lookup calls. Nothing rejects duplicates or nulls, and
 * entries stay in the order they were added or inserted.
 */
using System;
using System.Collections;


namespace Bentley.DesignLinks
{
	//**************************************************************
	// !>>*T
	// class    : ProjectChangeHandlerArray
	// purpose  : IProjectChangeHandler array class for providing dynamic array
	//            operation to interop
	//**************************************************************
	internal class ProjectChangeHandlerArray
	{
		//********************************************************
		// one data member of the class.
		//********************************************************
    private System.Collections.ArrayList m_array;
		
		//**************************************************************
		// !>>*LinkCollection
		// class    : ProjectChangeHandlerArray
		// purpose  : constructor of the class
		//**************************************************************
		public ProjectChangeHandlerArray()
		{
      m_array = new System.Collections.ArrayList();
		}

    public int Count
    {
      get { return m_array.Count; }
    }

    public IProjectChangeHandler GetEntry( int iChild )
    {
      // Throws ArgumentOutOfRangeException for an index outside 0 to Count minus 1; the cast
      // always succeeds because writes accept only IProjectChangeHandler.
      return (IProjectChangeHandler)m_array[iChild];
    }

    public void Insert( int iChild, IProjectChangeHandler entry )
    {
      m_array.Insert( iChild, entry );
    }

    public void Add( IProjectChangeHandler entry )
    {
      m_array.Add( entry );
    }

    public void RemoveAt( int iChild )
    {
      // Later entries slide down one place; for example, removing index 0 from three entries makes
      // the old index 2 become index 1.
      m_array.RemoveAt( iChild );
    }

    public bool Contains( IProjectChangeHandler entry )
    {
      return m_array.Contains( entry );
    }

    public int IndexOf( IProjectChangeHandler entry )
    {
      // Uses Equals and reports the first matching position, or -1 if the handler is absent.
      return m_array.IndexOf( entry );
    }

    public bool IsEmpty()
    {
      return ( 0 >= m_array.Count ) ? true : false;
    }

	}
}
