/*
 * Gives an ordered, resizable list of INodeChangeHandler entries backed by one ArrayList, with
 * typed methods to count, read, insert, append, remove and search. The list allows repeated and
 * null entries and keeps them in the order they were placed.
 */
using System;
using System.Collections;


namespace Bentley.DesignLinks
{
	//**************************************************************
	// !>>*T
	// class    : NodeChangeHandlerArray
	// purpose  : INodeChangeHandler array class for providing dynamic array
	//            operation to interop
	//**************************************************************
	internal class NodeChangeHandlerArray
	{
		//********************************************************
		// one data member of the class.
		//********************************************************
    private System.Collections.ArrayList m_array;
		
		//**************************************************************
		// !>>*LinkCollection
		// class    : NodeChangeHandlerArray
		// purpose  : constructor of the class
		//**************************************************************
		public NodeChangeHandlerArray()
		{
      m_array = new System.Collections.ArrayList();
		}

    public int Count
    {
      get { return m_array.Count; }
    }

    public INodeChangeHandler GetEntry( int iChild )
    {
      return (INodeChangeHandler)m_array[iChild];
    }

    public void Insert( int iChild, INodeChangeHandler entry )
    {
      // Valid positions are 0 through Count; for example, Insert(0, h) on a two-entry list makes h
      // index 0 and moves the others to 1 and 2.
      m_array.Insert( iChild, entry );
    }

    public void Add( INodeChangeHandler entry )
    {
      m_array.Add( entry );
    }

    public void RemoveAt( int iChild )
    {
      m_array.RemoveAt( iChild );
    }

    public bool Contains( INodeChangeHandler entry )
    {
      // Contains walks the list calling Equals, so its cost grows with Count.
      return m_array.Contains( entry );
    }

    public int IndexOf( INodeChangeHandler entry )
    {
      return m_array.IndexOf( entry );
    }

    public bool IsEmpty()
    {
      // True only when Count is 0.
      return ( 0 >= m_array.Count ) ? true : false;
    }

	}
}
