/*
 * Holds the identity of a link tree, its type key, name, file path, model name and element ID,
 * with setters used when a tree is retargeted. Equality goes through CompareTo, the hash combines
 * all five values, and ToString prints only the fields that matter for the tree's kind.
 */
using System;
using Bentley.Internal.MicroStation.Elements;
using System.Runtime.InteropServices;

namespace Bentley.DesignLinks
    {
	// LinkTreeSpec //////////////////////////////////////////////////////////////////////////
	internal partial class LinkTreeSpec : ILinkTreeSpec
		{
		// Private data
		LinkTreeKey m_key;
		String m_treeName;
		String m_filePath;
		String m_modelName;
		ulong m_elementID;

		// Public data
		public string TreeName {
			get {
				return m_treeName;
			}
		}

		// Constructors
		public LinkTreeSpec (LinkTreeKey key, string filePath, string modelName, ulong elmID)
			{
			// The tree name is not set here; it stays null until SetTreeName, which is why the
			// hash checks for a null name.
			m_key = key;
			m_filePath = filePath;
			m_modelName = modelName;
			m_elementID = elmID;
			}

		// ILinkTreeSpec methods
		public virtual int CompareTo (object otherObj)
			{
			ILinkTreeSpec otherTreeSpec;
			otherTreeSpec = otherObj as ILinkTreeSpec;
			// Any argument that is not a spec, null included, compares as 0 here, while
			// Equals(object) returns false for it.
			if (null == otherTreeSpec)
				{
				return 0; // Compare this to null == this.
				}
			return (this.CompareTo (otherTreeSpec));
			}
		[return: MarshalAs (UnmanagedType.U1)]
		public override bool Equals (object otherObj)
			{
			ILinkTreeSpec otherTreeSpec;
			otherTreeSpec = otherObj as ILinkTreeSpec;
			if (null == otherTreeSpec)
				{
				return false; // Compare this to null == this.
				}
			return this.Equals (otherTreeSpec);
			}
		[return: MarshalAs (UnmanagedType.U1)]
		public virtual bool Equals (ILinkTreeSpec otherObj)
			{
			// Equality is defined as CompareTo returning 0.
			return this.CompareTo (otherObj) == 0;
			}
		public override int GetHashCode ()
			{
			// XORs the key with both 32-bit halves of the element ID, then with the hash of each
			// non-null string. For element ID ulong.MaxValue both halves are -1 and cancel out, so
			// the ID adds nothing.
			int hashCode = (Int32) m_key ^ ((Int32)(m_elementID >> 32)) ^ ((Int32)(m_elementID));
			if (null != m_treeName)
				{
				hashCode = hashCode ^ m_treeName.GetHashCode ();
				}
			if (null != m_filePath)
				{
				hashCode = hashCode ^ m_filePath.GetHashCode ();
				}
			if (null != m_modelName)
				{
				hashCode = hashCode ^ m_modelName.GetHashCode ();
				}
			return hashCode;
			}
		public virtual LinkTreeKey GetTypeKey ()
			{
			return m_key;
			}
		public virtual string GetTreeName ()
			{
			return m_treeName;
			}
		public virtual string GetFilePath ()
			{
			return m_filePath;
			}
		public virtual string GetModelName ()
			{
			return m_modelName;
			}
		public virtual ulong GetElementID ()
			{
			return m_elementID;
			}

		// Extension methods
		public void SetTypeKey (LinkTreeKey key)
			{
			m_key = key;
			}
		public void SetTreeName (String name)
			{
			// Backslashes become / because tree paths are split at backslashes; null and empty
			// names are stored unchanged.
			if (!string.IsNullOrEmpty (name))
				{
				string pathSep = "\\";
				name = name.Replace (pathSep, "/");
				}
			m_treeName = name;
			}
		public void SetFilePath (String path)
			{
			m_filePath = path;
			}
		public void SetModelName (String name)
			{
			m_modelName = name;
			}
		public void SetElementID (ulong elID)
			{
			m_elementID = elID;
			}
		public override string ToString ()
			{
			string outStr = "LinkTree Spec, Type: ";
			string kind;
			string newLine = Environment.NewLine;
			// Unrecognized keys print "Unknown!!!". Name appears only for project trees, Model for
			// all other kinds, and ElemID only for annotation trees.
			switch (GetTypeKey ())
				{
				case LinkTreeKey.Project:
					kind = "Project";
					break;
				case LinkTreeKey.Bookmarks:
					kind = "Bookmark";
					break;
				case LinkTreeKey.Annotation:
					kind = "Annotation";
					break;
				default:
					kind = "Unknown!!!";
					break;
				}
			outStr = outStr + kind + "Tree";
			if (LinkTreeKey.Project == GetTypeKey ())
				outStr = outStr + newLine + "Name:    " + GetTreeName ();
			outStr = outStr + newLine + "File:    " + GetFilePath ();
			if (LinkTreeKey.Project != GetTypeKey ())
				outStr = outStr + newLine + "Model:   " + GetModelName ();
			if (LinkTreeKey.Annotation == GetTypeKey ())
				outStr = outStr + newLine + "ElemID:  " + GetElementID ();
			return outStr;
			}
		}
    }
