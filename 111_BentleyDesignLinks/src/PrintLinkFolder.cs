/*
 * A print folder link set that wraps a LinkFolder and forwards every ILinkSet call to it, adding a
 * print folder reference and a print-set moniker string. The wrapped object is always a plain
 * LinkFolder, so validation, images and EC conversion behave as for an ordinary folder, and
 * ToECInstance does not write the print data.
 */
using System.Runtime.InteropServices;
using Bentley.Interop.MicroStationDGN;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.MicroStation;
using Bentley.MicroStation.Print;
using Bentley.UI.Controls.WinForms;

namespace Bentley.DesignLinks
	{
	class PrintLinkFolder : IPrintLinkFolder
		{

		// members
		protected LinkFolder m_linkFolder;
		protected IFolder m_printFolder;
		protected string m_printSetMonikerString;

		// ctors
		public PrintLinkFolder(ILinkTreeBranch treeBranch, PrintLinkFolder source)
			{
			// The cast holds because LinkFolder.Copy always returns a new LinkFolder. The print
			// folder is shared by reference, and the moniker string is not copied, so it starts
			// null.
			m_linkFolder = (LinkFolder) source.m_linkFolder.Copy(treeBranch);
			m_printFolder = source.m_printFolder;
			} // end Ctor

		public PrintLinkFolder(ILinkTreeBranch treeBranch)
			{
			// The print folder and moniker stay null until they are set through the properties.
			m_linkFolder = new LinkFolder(treeBranch);
			} // end Ctor

		// Interface methods
		public virtual ILinkSet Copy(ILinkTreeBranch branch)
			{
			return new PrintLinkFolder(branch, this);
			} // end Copy()

		public virtual ILinkTreeBranch GetTreeNode()
			{
			return m_linkFolder.GetTreeNode();
			} // end GetTreeNode()

		public virtual int GetImageIndex(NamedImageList list, IImageHandler handler)
			{
			return m_linkFolder.GetImageIndex(list, handler);
			} // end GetImageIndex()

		public virtual void SetImageSupplier(ILink l)
			{
			m_linkFolder.SetImageSupplier(l);
			} // end SetImageSupplier

		// returns count of invalid children, plus optionally updates them
		public virtual unsafe int GetInvalidChildCount(int* pNumTested, [MarshalAs(UnmanagedType.U1)] bool doValidate, [MarshalAs(UnmanagedType.U1)] bool updateInvalidFlag, [MarshalAs(UnmanagedType.U1)] bool recurse, ILogLinkValidation log)
			{
			return m_linkFolder.GetInvalidChildCount(pNumTested, doValidate, updateInvalidFlag, recurse, log);
			} // end GetInvalidChildCount()

		public virtual int FromECInstance(IECInstance src, ILinkTreeSpec treeSpec)
			{
			// Forwards to LinkFolder, whose conversion methods read and write nothing.
			return m_linkFolder.FromECInstance(src, treeSpec);
			} // end FromECInstance()

		public virtual IECInstance ToECInstance()
			{
			return m_linkFolder.ToECInstance();
			} // end ToECInstance()

		// Overrides
		public override string ToString()
			{
			return m_linkFolder.ToString();
			} // end ToString()

		// Accessor Methods
		public virtual IFolder PrintFolder
			{
			get
				{
				return m_printFolder;
				}

			set
				{
				m_printFolder = value;
				}
            }

		public virtual string PrintSetMonikerString
			{
			get
				{
				return m_printSetMonikerString;
				}

			set
				{
				m_printSetMonikerString = value;
				}
            }

		public virtual string GuidString
			{
			get
				{
				// Gives the print folder's Key as text, or null while no print folder is set.
				if (null != m_printFolder)
					return m_printFolder.Key.ToString();
				return null;
				} // Get
			} // end GuidString

		} // end PrintLinkFolder

	} // end namespace
