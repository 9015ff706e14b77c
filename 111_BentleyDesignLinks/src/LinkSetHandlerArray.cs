/*
 * Holds ILinkSetHandler entries in insertion order inside a single ArrayList and exposes typed
 * methods to count, read by index, insert, append, remove by index and search. Duplicates and
 * nulls are accepted, since nothing here checks the entry before storing it.
 */
using System;
using System.Collections;


namespace Bentley.DesignLinks
  {
    //**************************************************************
    // !>>*T
    // class    : LinkSetHandlerArray
    // purpose  : ILinkSetHandler array class for providing dynamic array
    //            operation to interop
    //**************************************************************
  internal class LinkSetHandlerArray
    {
      //********************************************************
      // one data member of the class.
      //********************************************************
    private System.Collections.ArrayList m_array;

      //**************************************************************
      // !>>*LinkCollection
      // class    : LinkSetHandlerArray
      // purpose  : constructor of the class
      //**************************************************************
    public LinkSetHandlerArray()
      {
      m_array = new System.Collections.ArrayList();
      }

    public int Count
      {
      get { return m_array.Count; }
      }

    public ILinkSetHandler GetEntry( int iChild )
      {
      // Out-of-range indexes throw ArgumentOutOfRangeException; since only ILinkSetHandler values
      // are ever stored, the cast itself cannot fail.
      return (ILinkSetHandler)m_array[iChild];
      }

    public void Insert( int iChild, ILinkSetHandler entry )
      {
      m_array.Insert( iChild, entry );
      }

    public void Add( ILinkSetHandler entry )
      {
      // Appends at index Count; for example, with three entries stored the new one lands at index
      // 3.
      m_array.Add( entry );
      }

    public void RemoveAt( int iChild )
      {
      m_array.RemoveAt( iChild );
      }

    public bool Contains( ILinkSetHandler entry )
      {
      return m_array.Contains( entry );
      }

    public int IndexOf( ILinkSetHandler entry )
      {
      return m_array.IndexOf( entry );
      }

    public bool IsEmpty()
      {
      // Count is never negative, so this is true only when no entries remain.
      return ( 0 >= m_array.Count ) ? true : false;
      }

    }
  }
