/*
 * Keeps an ordered list of schema maps behind IList by forwarding every list operation to a
 * private List, so indexes, duplicates and nulls behave as they do for List. It adds two linear
 * lookups that return the first map whose source or target schema full name equals a given string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
	{
	public class SchemaMapCollection : IList<IECSchemaMap>
		{
		/// <summary>
		/// Backing store for all members; each constructor builds a new List, so a sequence or
		/// array passed in is copied rather than shared.
		/// </summary>
		private List<IECSchemaMap> m_schemaMapList;

		public SchemaMapCollection()
			{
			m_schemaMapList = new List<IECSchemaMap>();
			}

		public SchemaMapCollection( IEnumerable<IECSchemaMap> schemaMaps )
			{
			m_schemaMapList = new List<IECSchemaMap>( schemaMaps );
			}

		/// <summary>
		/// A null array is rejected through ThrowingPolicy before the list exists; null entries
		/// inside the array are added as they are.
		/// </summary>
		public SchemaMapCollection( params IECSchemaMap[] schemaMaps )
			{
			if( null == schemaMaps )
				throw ThrowingPolicy.Apply( new ArgumentNullException( "schemaMaps" ) );

			m_schemaMapList = new List<IECSchemaMap>();

			foreach( IECSchemaMap schemaMap in schemaMaps )
				{
				m_schemaMapList.Add(schemaMap);
				}
			}

		/// <summary>
		/// Scans in list order and stops at the first hit, so when two maps share a source name the
		/// earlier one wins; string.Equals here is ordinal and case-sensitive. On a miss the out
		/// value is null and the result false.
		/// </summary>
		public bool TryGetMapWithSourceSchemaName( string schemaFullName, out IECSchemaMap schemaMap )
			{
			foreach( IECSchemaMap map in this )
				{
				if( string.Equals( schemaFullName, map.SourceSchemaFullName ) )
					{
					schemaMap = map;
					return true;
					}
				}
			schemaMap = null;
			return false;
			}

		/// <summary>
		/// Same scan as the source-name lookup, compared against each map's target schema full
		/// name.
		/// </summary>
		public bool TryGetMapWithSTargetSchemaName( string schemaFullName, out IECSchemaMap schemaMap )
			{
			foreach( IECSchemaMap map in this )
				{
				if( string.Equals( schemaFullName, map.TargetSchemaFullName ) )
					{
					schemaMap = map;
					return true;
					}
				}
			schemaMap = null;
			return false;
			}


		#region IList<IECSchemaMap> Members

		public int IndexOf( IECSchemaMap item )
			{
			return m_schemaMapList.IndexOf( item );
			}

		public void Insert( int index, IECSchemaMap item )
			{
			m_schemaMapList.Insert( index, item );
			}

		public void RemoveAt( int index )
			{
			m_schemaMapList.RemoveAt( index );
			}

		public IECSchemaMap this[int index]
			{
			get
				{
				return m_schemaMapList[index];
				}
			set
				{
				m_schemaMapList[index] = value;
				}
			}

		#endregion

		#region ICollection<IECSchemaMap> Members

		public void Add( IECSchemaMap item )
			{
			m_schemaMapList.Add( item );
			}

		public void Clear()
			{
			m_schemaMapList.Clear();
			}

		public bool Contains( IECSchemaMap item )
			{
			return m_schemaMapList.Contains( item );
			}

		public void CopyTo( IECSchemaMap[] array, int arrayIndex )
			{
			m_schemaMapList.CopyTo ( array, arrayIndex );
			}

		public int Count
			{
			get
				{
				return m_schemaMapList.Count;
				}
			}

		/// <summary>
		/// Reads the List's ICollection view, which reports false, so callers may add and remove
		/// freely.
		/// </summary>
		public bool IsReadOnly
			{
			get
				{
				return ( m_schemaMapList as ICollection<IECSchemaMap> ).IsReadOnly;
				}
			}

		public bool Remove( IECSchemaMap item )
			{
			return m_schemaMapList.Remove( item );
			}

		#endregion

		#region IEnumerable<IECSchemaMap> Members

		public IEnumerator<IECSchemaMap> GetEnumerator()
			{
			return m_schemaMapList.GetEnumerator();
			}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
			return ( m_schemaMapList as System.Collections.IEnumerable ).GetEnumerator();
			}

		#endregion
		}
	}
