/*
 * Keeps an ordered, growable list of ILinkFollowHandler references in one ArrayList and offers
 * typed counting, indexed reading, insertion, removal and lookup over it. Every write goes through
 * a method typed to ILinkFollowHandler, so each stored item is such a handler or null, and the
 * cast in GetEntry therefore holds.
 */
using System;
using System.Collections;


namespace Bentley.DesignLinks
{
	//**************************************************************
	// !>>*T
	// class    : LinkFollowHandlerArray
	// purpose  : ILinkFollowHandler array class for providing dynamic array
	//            operation to interop
	//**************************************************************
	internal class LinkFollowHandlerArray
	{
		//********************************************************
		// one data member of the class. 
		//********************************************************
    private System.Collections.ArrayList m_array;
		
		//**************************************************************
		// !>>*LinkCollection
		// class    : LinkFollowHandlerArray
		// purpose  : constructor of the class
		//**************************************************************
		public LinkFollowHandlerArray()
		{
      m_array = new System.Collections.ArrayList();
		}

    public int Count
    {
      get { return m_array.Count; }
    }

    public ILinkFollowHandler GetEntry( int iChild )
    {
      // An index below 0 or at or past Count makes ArrayList throw ArgumentOutOfRangeException; a
      // null stored earlier comes back as null.
      return (ILinkFollowHandler)m_array[iChild];
    }
    
    public void Insert( int iChild, ILinkFollowHandler entry )
    {
      // iChild may run from 0 to Count; inserting at Count appends, and entries at iChild and
      // after shift up by one.
      m_array.Insert( iChild, entry );
    }

    public void Add( ILinkFollowHandler entry )
    {
      m_array.Add( entry );
    }

    public void RemoveAt( int iChild )
    {
      m_array.RemoveAt( iChild );
    }

    public bool Contains( ILinkFollowHandler entry )
    {
      return m_array.Contains( entry );
    }

    public int IndexOf( ILinkFollowHandler entry )
    {
      return m_array.IndexOf( entry );
    }

    public bool IsEmpty()
    {
      return ( 0 >= m_array.Count ) ? true : false;
    }

	}
}
