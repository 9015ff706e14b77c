using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Bentley.MicroStation;
namespace Bentley.Markup
	{
	/// <summary>
	/// A list of paths. Paths in the list can be relative or absolute
	/// </summary>
	public sealed partial class PathList :
		IList<string>
		{
		#region Private members
		// Our root data object is a collection of strings
		List<string> m_paths;

		// Read-only flag
		bool m_readOnly;

		//  --------------------------------------------------------------------------------------------------------------------------------------
		//  This function initialize the path list
		//
		//  --------------------------------------------------------------------------------------------------------------------------------------

		void Init (string pathList, bool readOnly)
			{
			// Split on ';' and keep only non-empty pieces, so "a;;b;" yields two entries. A piece
			// that is only spaces passes the length check before Trim and is added as an empty
			// string.
			m_paths = new List<string> ();
			m_readOnly = readOnly;
			if (!string.IsNullOrEmpty (pathList))
				{
				string[] ids = pathList.Split (new char[] {';'}); // Split it into components
				foreach (string id in ids)
					{
					if (id.Length > 0) m_paths.Add (NormalizePath (id.Trim())); // Eliminate blank space and add each to a normalized list
					}

				}
			}

		#endregion // Private members

		#region IPathList members

		/// <summary>
		/// Create a path list from a semi-colon separated string of pathnames (no path information at the start).
		/// Use read-only to create a list that can't be changed after it is created.
		/// </summary>
		/// <param name="pathList"></param>
		/// <param name="readOnly"></param>
		public PathList (string pathList, bool readOnly)
			{
			// The read-only flag is fixed here for the life of the list; every mutator checks it
			// and throws NotSupportedException.
			Init (pathList, readOnly);
			}

		/// <summary>
		/// Create a read/write path list from a semi-colon separated string of pathnames (no path information at the start)
		/// </summary>
		/// <param name="pathList"></param>
		public PathList (string pathList)
			{
			Init (pathList, false);
			}

		/// <summary>
		/// Create a read/write path list
		/// </summary>
		public PathList ()
			{
			Init (null, false);
			}

		/// <summary>
		/// Get the count of items in the path list
		/// </summary>
		public int Count
			{
			get
				{
				return m_paths.Count;
				}
			}

		/// <summary>
		/// Ask the path list if it is read only
		/// </summary>
		public bool IsReadOnly
			{
			get
				{
				return m_readOnly;
				}
			}
		/// <summary>
		/// Index operator into the path list. You can get or set the path at a specified index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string this[int index]
			{
			get
				{
				return (string)m_paths[index];
				}
			set
				{
				if (IsReadOnly) // Test for read-only
					{throw new System.NotSupportedException ();}
				else
					{ m_paths[index] = NormalizePath (value);}
				}
			}

		/// <summary>
		/// Add a path to the list. It will be "normalized" (that is, no trailing backslash).
		/// </summary>
		/// <remarks>
		/// Note that relative paths may not be evaluated when they are added, or even indexed. 
		/// They are not converted to an absolute path during either of these operations.
		/// </remarks>
		/// <param name="path"></param>
		public void Add (string path)
			{
			if (IsReadOnly) // Test for read-only
				{throw new System.NotSupportedException ();}
			else
				{ m_paths.Add (NormalizePath (path));}
			}

		/// <summary>
		/// Adds the elements of another PathList to the end of this PathList
		/// </summary>
		/// <param name="other"></param>
		public void Add (PathList other)
			{
			// Entries from the other list were normalized when they were added to it, so they go
			// in without calling NormalizePath again. Adding a list to itself makes AddRange copy
			// the list before appending.
			if (IsReadOnly) // Test for read-only
				{throw new System.NotSupportedException ();}
			else
				{ m_paths.AddRange (other);}
			}

		/// <summary>
		/// Removes a path from the path list
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool Remove (string item)
			{
			// The match is exact and case-sensitive against the stored, normalized text. Remove
			// can miss a path that Contains(path, false) would find.
			if (IsReadOnly) // Test for read-only
				{throw new System.NotSupportedException ();}
			else
				{ return m_paths.Remove (item);}
			}

		/// <summary>
		/// Returns the paths in this list in enumeration form
		/// </summary>
		/// <returns></returns>

		public IEnumerator<string> GetEnumerator ()
			{
			return (IEnumerator<string>)m_paths.GetEnumerator ();
			}

		/// <summary>
		/// Removes a path at the specified index
		/// </summary>
		/// <param name="index"></param>

		public void RemoveAt (int index)
			{
			if (IsReadOnly) // Test for read-only
					{throw new System.NotSupportedException ();}
				else
					{ m_paths.RemoveAt (index);}
			}

		/// <summary>
		/// Clears the path list of all paths
		/// </summary>

		public void Clear ()
			{
			if (IsReadOnly) // Test for read-only
				{throw new System.NotSupportedException ();}
			else
				{ m_paths.Clear ();}
			}

		/// <summary>
		/// Checks if the list contains the given path
		/// </summary>
		/// <param name="path"></param>
		/// <param name="checkSubFolders"></param>

		public bool Contains (string path, bool checkSubFolders)
			{
			// The comparison ignores case. With checkSubFolders, any stored path that is a string
			// prefix of the argument matches. For example, "C:\A" matches "C:\AB\x", because no
			// separator is checked.
			path = path.ToUpperInvariant ();
			foreach (string existingPath in this)
				{
				string upperPath = existingPath.ToUpperInvariant ();
				if (checkSubFolders)
					{
					if (path.StartsWith (upperPath)) return true;
					}
				else
					{
					if (upperPath.Equals (path)) return true;
					}
				}
			return false;
			}

		/// <summary>
		/// Unlike the two-argument overload, this one is case-sensitive and does no prefix
		/// matching.
		/// </summary>
		public bool Contains (string item)
			{
			return m_paths.Contains (item);
			}

		/// <summary>
		/// Joins entries with ';', which is the same format Init parses, so a list round-trips
		/// through a string. Blank entries, duplicates and any entry containing ';' do not survive
		/// the round trip.
		/// </summary>
		public sealed override string ToString ()
			{
			StringBuilder builder = new StringBuilder ();
			IEnumerator<string> pathEnum = GetEnumerator ();

			while (pathEnum.MoveNext ())
				{
				string cur = (string)pathEnum.Current;
				if (builder.Length > 0) builder.Append (";");
				builder.Append (cur);
				}

			return builder.ToString ();
			}

		/// <summary>
		/// Order does not matter: both lists are sorted before they are compared. Duplicates count,
		/// so {a,a,b} is not equal to {a,b,b}. Sort uses the current culture, while the comparison
		/// ignores case. Because Equals is overridden without GetHashCode, the type is not suitable
		/// as a dictionary key.
		/// </summary>
		public sealed override bool Equals (object other)
			{
			if ((null != other) && GetType () == other.GetType ())
				{
				PathList otherObj = (PathList)other;
				if (otherObj.Count != this.Count) return false;
				List<string> localCopy = new List<string> (m_paths);
				localCopy.Sort ();
				List<string> otherCopy = new List<string> (otherObj.m_paths);
				otherCopy.Sort ();

				for (int i = 0; i < m_paths.Count; i++)
					{
					if (!string.Equals (localCopy[i], otherCopy[i], StringComparison.CurrentCultureIgnoreCase)) return false;
					}
				return true;
				}
			else
				{
				return false;
				}
			}
		#endregion // IPathList members

		#region IList<string> Members

		public void CopyTo (string[] array, int arrayIndex)
			{
			m_paths.CopyTo (array, arrayIndex);
			}

		public System.Collections.IEnumerator GetSystemCollectionsEnumerator ()
			{
			return (System.Collections.IEnumerator)m_paths.GetEnumerator ();
			}

		IEnumerator IEnumerable.GetEnumerator ()
			{
			return GetSystemCollectionsEnumerator ();
			}

		public int IndexOf (string item)
			{
			return m_paths.IndexOf (item);
			}

		public void Insert (int index, string item)
			{
			if (IsReadOnly) // Test for read-only
				{throw new System.NotSupportedException ();}
			else
				{ m_paths.Insert (index, NormalizePath (item)); }
			}

		#endregion
		}
	}
