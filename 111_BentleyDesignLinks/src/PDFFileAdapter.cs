/*
 * Handles PDF file links. Following one opens the file through the PDF library and shows it in the
 * reader. Loading bookmarks turns each Goto bookmark into a PDF region link leaf under a folder
 * with a localized name. That folder is placed in the new root folder of a LinkTree tied to the
 * file path and the file link's tree node. Null is returned when the file cannot be opened or no
 * leaf was added.
 */
using System;
using Bentley.PDFLibInterface;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Interop.MicroStationDGN;
using Bentley.MicroStation;

namespace Bentley.DesignLinks
	{
	partial class PDFFileAdapter : FileLinkAdapter
		{
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool HandlesFollow()
			{
			return true;
			} // end HandlesFollow()

		public override int Follow(ILinkFollowLog log)
			{
			IDocument document = GetDocument();
			// A file that does not open is reported as an invalid target; otherwise the document
			// is disposed once Show returns.
			if (null == document)
				return (int)LinkError.LINK_INVALID_TARGET;

			Bentley.PDFLibInterface.Reader.Show(document);
			document.Dispose();
			return (int)LinkError.LINK_NONE;
			} // end Follow()

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool HandlesLoadBookmarks()
			{
			return true;
			} // end HandlesLoadBookmarks()

		public override ILinkTree LoadBookmarkTree()
			{
			IBookmark bookmark;
			int regCount;
			IEnumerator b;
			ILinkTreeLeaf pdfRegionLeaf;
			ILinkTreeBranch regionGroup;
			ILinkManager linkMgr;
			IDocument coordDoc;
			ILinkTree bookTree;
			String sTitle;

			String filePath = m_fileLink.GetPath();
			coordDoc = Library.Open(filePath);
			if (null == coordDoc) // if document is null then no links have been added
				{
				return null;
				} // if document not found
			linkMgr = DesignLinks.GetManager();
			regionGroup = linkMgr.CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);
			regionGroup.SetName(DesignLinks.GetLocalizedString("PDFRegionBranch"));
			b = coordDoc.Bookmarks.GetEnumerator();
			b.Reset();
			regCount = 0;
			PDFRegionLink pdfRegionLink;
			if (b.MoveNext())
				{
				do
					{
					bookmark = b.Current as IBookmark;
					if (IAction.Type.Goto == bookmark.Action.ActionType)
						{
						pdfRegionLeaf = linkMgr.CreateLink(DesignLinks.LINK_TYPEKEY_PDFRegion);
						pdfRegionLink = pdfRegionLeaf.GetLink() as PDFRegionLink;
						// Sequence 0 keeps the plain title; any other number is appended, so
						// "Plan" with sequence 2 becomes "Plan...2".
						if (0 == bookmark.SequenceNumber)
							sTitle = bookmark.Title;
						else
							sTitle = bookmark.Title + "..." + bookmark.SequenceNumber;
						pdfRegionLeaf.SetName(sTitle);
						// regCount counts only the children that AddChild accepted with 0, and it
						// doubles as the insert position for the next leaf.
						if (0 == regionGroup.AddChild(pdfRegionLeaf, regCount))
							regCount += 1;
						pdfRegionLink.SetData(bookmark, null, m_fileLink);
						} // end if valid bookmark
					} while (b.MoveNext());
				} // end if
			coordDoc.Dispose();
			if (regCount > 0)
				{
				ILinkTreeBranch rootFolder = linkMgr.CreateLinkSet(DesignLinks.LINKSET_TYPEKEY_Folder);
				bookTree = new LinkTree(rootFolder, filePath, m_fileLink.GetTreeNode());
				rootFolder.AddChild(regionGroup, -1);
				return bookTree;
				} // end if regions found
			return null;
			} // end LoadBookmarkTree()

		public override String GetFileFilterSubType()
			{
			return DesignLinks.LINK_FILTERTYPE_File_PDF;
			} // end GetFileFilterSubType()

		public IDocument GetDocument()
			{
			// Each call opens a new document, which the caller must dispose, as Follow does.
			return Library.Open(m_fileLink.GetPath());
			} // end GetDocument()
		} // end PDFFileAdapter()
	} // end namespace
