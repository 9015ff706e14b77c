/*
 * Registers a handler with the link manager that claims the folder link-set type key and creates a
 * LinkFolder for each branch of that type. It offers no EC schema and adds no EC properties.
 */
using System;
using Bentley.Geometry;
using Bentley.Interop.MicroStationDGN;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;
using Bentley.MicroStation;

namespace Bentley.DesignLinks
	{
	class LinkFolderHandler : ILinkSetHandler
		{

		// public methods
		public static int RegisterHandler()
			{
			return DesignLinks.GetManager().AddLinkSetHandler(new LinkFolderHandler());
			} // end RegisterHandler

		public virtual bool CanHandleKey(string key)
			{
			// key must not be null, since Equals is called on it; the comparison is exact and
			// case-sensitive.
			return key.Equals(DesignLinks.LINKSET_TYPEKEY_Folder);
			} // end CanHandleKey

		public virtual string GetKey(ILinkTreeBranch node)
			{
			return DesignLinks.LINKSET_TYPEKEY_Folder;
			} // end GetKey()

		public virtual ILinkSet CreateLinkSet(ILinkTreeBranch treeBranch)
			{
			return new LinkFolder(treeBranch);
			} // end CreateLinkSet()

		public virtual IECSchema GetECSchema()
			{
			return null;
			} // end GetECSchema

		public static void AddPropertiesToECClass(IECClass ecClass)
			{
			} // end AddPropertiesToECClass()

		} // end class LinkFolderHandler

	} // end namespace
