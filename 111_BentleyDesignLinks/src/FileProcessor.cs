/*
 * Collects leaves harvested from a design file and places them into a target branch. For each
 * region category the filter asks for (saved views, drawing titles or reference attachments), one
 * Harvest method fetches that category's branch and FillRegions copies each passing leaf into
 * m_nodeList. The copy points at the given file link and model and is renamed to show its source.
 * GetNodes then sorts the collected list and adds it to a branch, so it runs after the Harvest
 * calls.
 */
using System;
using System.Collections.Generic;

namespace Bentley.DesignLinks
{
	internal partial class FileProcessor
	{
		public ILinkTreeHarvesterFilter m_filter;

		public List<ILinkTreeLeaf> m_nodeList;

		/// <summary>
		/// The directory text is split on semicolons, for example "a;b" gives ["a", "b"].
		/// </summary>
		public string[] m_dirs;

		public FileProcessor(ILinkTreeHarvesterFilter f, string dirs)
		{
			m_filter = f;
			m_nodeList = new List<ILinkTreeLeaf>();
			m_dirs = dirs.Split(';');
		}

		public void GetNodes(ILinkTreeBranch branch)
		{
			// Sorting in place happens before insertion, so children are added in CompareLeaves
			// order.
			m_nodeList.Sort(CompareLeaves);

			foreach (ILinkTreeLeaf n in this.m_nodeList)
			{
				int test = branch.AddChild(n, -1);

				// A non-zero result means the child was not added. The leaf then takes a name that
				// is unique in the branch and is added a second time.
				if (test != 0)
				{
					n.SetName(branch.GetUniqueChildName(n.GetName()));
					branch.AddChild(n, -1);
				}
			}
			
		}

        public void CopyLeaf(ILinkTreeLeaf leaf, String name, FileLink fileLink, String modelName)
        {
            // The copy's spec uses the Project tree key, this file link's path and the given model
            // name.
            LinkTreeSpec treeSpec = new LinkTreeSpec(LinkTreeKey.Project, fileLink.GetPath(), modelName, UInt64.MaxValue);
            LinkTreeLeaf s = leaf.Copy(treeSpec) as LinkTreeLeaf;
            s.SetName(name);
            m_nodeList.Add(s as ILinkTreeLeaf);
        }
        
        public unsafe void FillRegions(DgnFile* dgnFile, FileLink fileLink, String pathToFile, ILinkTreeBranch regionsBranch)
        {
            int regionCount = regionsBranch.GetChildCount();
            for (int i = 0; i < regionCount; i++)
            {
                ILinkTreeLeaf leaf = regionsBranch.GetChild(i) as ILinkTreeLeaf;
                if (m_filter.PassesFilter(leaf.GetLink()))
                {
                    IRegionLink link = leaf.GetLink() as IRegionLink;
                    String modelDesc = GetModelDesc(dgnFile, link.GetModelName(), link.GetModelType());
                    // The display name adds the source after four spaces, for example "View1
                    // [c:\a.dgn, Model]".
                    CopyLeaf(leaf, leaf.GetName() + "    [" + pathToFile + ", " + modelDesc + "]", fileLink, link.GetModelName());
                }

            }
        }


		public unsafe void HarvestSavedViews(DgnFile* dgnFile, FileLink fileLink, String pathToFile)
		{
			// Saved views are harvested only when the filter includes the view region type. The
			// other two Harvest methods check their own type in the same way.
			if (m_filter.IsFilterOnType(DesignLinks.LINK_FILTERTYPE_Region_View))
			{
                ILinkTreeBranch regionsBranch = HarvestCommon.GetMarkedSetsNode(dgnFile);
                FillRegions(dgnFile, fileLink, pathToFile, regionsBranch);
            }
			
		}

		public unsafe void HarvestDrawingTitles(DgnFile* dgnFile, FileLink fileLink, String pathToFile)
		{
			if (m_filter.IsFilterOnType(DesignLinks.LINK_FILTERTYPE_Region_Drawing))
			{
                ILinkTreeBranch regionsBranch = HarvestCommon.GetTitleCellsNode(dgnFile);
                FillRegions(dgnFile, fileLink, pathToFile, regionsBranch);
			}
			
		}

        public unsafe void HarvestReferenceAttachments(DgnFile* dgnFile, FileLink fileLink, int modelID, String pathToFile)
        {
            if (m_filter.IsFilterOnType (DesignLinks.LINK_FILTERTYPE_Region_Reference))
            {
                ILinkTreeBranch regionsBranch = HarvestCommon.GetReferencesForModelNode(dgnFile, modelID);
                FillRegions(dgnFile, fileLink, pathToFile, regionsBranch);
            }
        }
	}
}
