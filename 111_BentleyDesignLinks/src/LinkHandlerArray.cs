/*
 * Wraps an ArrayList as a dynamic array of ILinkHandler entries, with typed calls for counting,
 * indexed access, insertion, removal and lookup. Entries keep the order they were added or
 * inserted in, and the same handler can be stored more than once.
 */
using System;
using System.Collections;


namespace Bentley.DesignLinks
{
	//**************************************************************
	// !>>*T
	// class    : LinkHandlerArray
	// purpose  : ILinkHandler array class for providing dynamic array
	//            operation to interop
	//**************************************************************
	internal class LinkHandlerArray
	{
		//********************************************************
		// one data member of the class. 
		//********************************************************
    private System.Collections.ArrayList m_array;
		
		//**************************************************************
		// !>>*LinkCollection
		// class    : LinkHandlerArray
		// purpose  : constructor of the class
		//**************************************************************
		public LinkHandlerArray()
		{
      m_array = new System.Collections.ArrayList();
		}

    public int Count
    {
      get { return m_array.Count; }
    }

    public ILinkHandler GetEntry( int iChild )
    {
      return (ILinkHandler)m_array[iChild];
    }

    public void Insert( int iChild, ILinkHandler entry )
    {
      m_array.Insert( iChild, entry );
    }

    public void Add( ILinkHandler entry )
    {
      m_array.Add( entry );
    }

    public void RemoveAt( int iChild )
    {
      // Entries after iChild move down one slot, so an index taken earlier for a later entry is
      // off by one afterwards.
      m_array.RemoveAt( iChild );
    }

    public bool Contains( ILinkHandler entry )
    {
      return m_array.Contains( entry );
    }

    public int IndexOf( ILinkHandler entry )
    {
      // Matching uses Equals and returns the first hit, or -1 when the handler is not stored.
      return m_array.IndexOf( entry );
    }

    public bool IsEmpty()
    {
      return ( 0 >= m_array.Count ) ? true : false;
    }

	}
}
