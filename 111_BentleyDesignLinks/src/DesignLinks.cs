/*
 * Builds link trees and single links for the link manager, and holds the shared type keys, filter
 * names, resource lookup and icon helpers they use. CreateLinkTreeFromMonikers reads a project
 * tree through the manager from GetManager and walks a moniker list; it hands document monikers to
 * CreateFileLinkFromMonikerWithName and folder monikers to CreateFolderLinkFromMoniker. Each of
 * these creates a leaf by type key, names it, adds it under the root and stores the moniker string
 * on the link. The resource manager and the moniker schema are static fields, each built on its
 * first request and reused after that.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using Bentley.Interop.MicroStationDGN;
using Bentley.ECObjects.Schema;
using Bentley.MicroStation;
using Bentley;

namespace Bentley.DesignLinks
    {
    public partial class DesignLinks
        {
        /// <summary>
        /// Type keys for links. CreateFileLinkFromMonikerWithName and CreateFolderLinkFromMoniker
        /// pass their own string literals with these values to CreateLink, so changing a value here
        /// does not change what those methods create.
        /// </summary>
        public static readonly String LINK_TYPEKEY_File = "FileLink";
        public static readonly String LINK_TYPEKEY_Model = "ModelLink";
        public static readonly String LINK_TYPEKEY_Bookmark = "BookmarkLink";
        public static readonly String LINK_TYPEKEY_Region = "RegionLink";
        public static readonly String LINK_TYPEKEY_WordFile = "WordFile";
        public static readonly String LINK_TYPEKEY_WordRegion = "WordRegion";
        public static readonly String LINK_TYPEKEY_WordHeading = "WordHeading";
        public static readonly String LINK_TYPEKEY_ExcelFile = "ExcelFile";
        public static readonly String LINK_TYPEKEY_ExcelSheet = "ExcelSheet";
        public static readonly String LINK_TYPEKEY_PrintSetFile = "PrintSetFile";
        public static readonly String LINK_TYPEKEY_PrintDefinition = "PrintDefinition";
        public static readonly String LINK_TYPEKEY_PlotSetFile = "PlotSetFile";
        public static readonly String LINK_TYPEKEY_PlotFile = "PlotFile";
        public static readonly String LINK_TYPEKEY_PlotModel = "PlotModel";
        public static readonly String LINK_TYPEKEY_PDFFile = "PDFFile";
        public static readonly String LINK_TYPEKEY_PDFRegion = "PDFRegion";

        public static readonly String LINK_TYPEKEY_URLLink = "URLLink";
        public static readonly String LINK_TYPEKEY_Folder = "FolderLink";
        public static readonly String LINK_TYPEKEY_Link = "Link";
        public static readonly String LINK_TYPEKEY_LinkLinkSet = "LinkSetLink";
        public static readonly String LINK_TYPEKEY_ConfigurationVariable = "ConfigurationVariable";
        /// <summary>
        /// Type keys for link sets, as opposed to the single-link keys above.
        /// </summary>
        public static readonly String LINKSET_TYPEKEY_Folder = "LinkFolder";
        public static readonly String LINKSET_TYPEKEY_PrintFolder = "LinkPrintFolder";

        /// <summary>
        /// Key names for a link's target parts.
        /// </summary>
        public static readonly String TARGETKEY_Address = "Address";
        public static readonly String TARGETKEY_File = "File";
        public static readonly String TARGETKEY_Model = "Model";
        public static readonly String TARGETKEY_Region = "Region";
        public static readonly String TARGETKEY_Folder = "Folder";
        public static readonly String TARGETKEY_RootFolder = "RootFolder";
        public static readonly String TARGETKEY_Link = "Link";
        public static readonly String TARGETKEY_System = "System";

        //These name should match names of class definition in schema file
        public static readonly String ECCLASS_LinkTreeLeaf = "LinkTreeLeaf";
        public static readonly String ECCLASS_LinkTreeBranch = "LinkTreeBranch";
        /// <summary>
        /// Tag names for a tree node's name and its full path.
        /// </summary>
        public static readonly String XMLTAG_LinkTreeName = "LinkTreeName";
        public static readonly String XMLTAG_LinkTreeFullPath = "LinkTreeFullPath";

        /// <summary>
        /// Filter names. Region_Drawing and Model_Drawing share the value "Drawing", so a string
        /// match alone cannot tell them apart.
        /// </summary>
        public static readonly String LINK_FILTERTYPE_File = "File";
        public static readonly String LINK_FILTERTYPE_Model = "Model";
        public static readonly String LINK_FILTERTYPE_Region_View = "View";
        public static readonly String LINK_FILTERTYPE_Region_Reference = "Reference";
        public static readonly String LINK_FILTERTYPE_Region_Fence = "Fence";
        public static readonly String LINK_FILTERTYPE_Region_Drawing = "Drawing";
        public static readonly String LINK_FILTERTYPE_Model_Sheet = "Sheet";
        public static readonly String LINK_FILTERTYPE_Model_Design = "Design";
        public static readonly String LINK_FILTERTYPE_Model_Drawing = "Drawing";
        public static readonly String LINK_FILTERTYPE_Model_Markup = "Markup";
        public static readonly String LINK_FILTERTYPE_File_DGN = "DGN";
        public static readonly String LINK_FILTERTYPE_File_DWG = "DWG";
        public static readonly String LINK_FILTERTYPE_File_DOC = "DOC";
        public static readonly String LINK_FILTERTYPE_File_XLS = "XLS";
        public static readonly String LINK_FILTERTYPE_File_PDF = "PDF";
        public static readonly String LINK_FILTERTYPE_File_Other = "OTHER";
        public static readonly String LINK_FILTERTYPE_View_Basic = "Basic";

        /// <summary>
        /// Built lazily by GetLinkTreeMonikerSchema and kept for the life of the process.
        /// </summary>
        static IECSchema s_linkTreeMonikerSchema;

        public static ILinkManager GetManager()
            {
            return LinkManager.Get();
            }

        #region Localization
        private static ResourceManager s_resourceManager;
        public static ResourceManager GetResourceManager()
            {
            // The manager is created on the first call and reused. It looks up the resource set
            // named "designlinks" in the assembly that defines DesignLinks.
            if (null == s_resourceManager)
                {
                Assembly thisExe = System.Reflection.Assembly.GetAssembly(typeof(DesignLinks));
                s_resourceManager = new ResourceManager("designlinks", thisExe);
                }
            return s_resourceManager;
            }

        //Used to get a string from a resourceManager. 
        //The 'XX-AA-XX' prefix will not exist for a valid resource string.
        public static string GetLocalizedString(ResourceManager resourceManagerIn, string resourceString)
            {
            // A null key returns null, not the marker string.
            if (null == resourceString)
                {
                return null;
                }

            string string1 = null;

            // With no manager, string1 stays null and the code falls through to the marker.
            if (null != resourceManagerIn)
                {
                string1 = resourceManagerIn.GetString(resourceString);
                }

            // A missing resource, for which GetString returns null, and an empty one are both
            // treated as absent. For example, an unknown key "Foo" yields "XX-Foo-XX".
            if (null != string1 && string1.Length > 0)
                {
                return string1;
                }
            return string.Format("XX-{0}-XX", resourceString);
            }

        public static string GetLocalizedString(string resourceStringIn)
            {
            return GetLocalizedString(GetResourceManager(), resourceStringIn);
            }
        #endregion

        /// <summary>
        /// A new list is built on each call, so callers may change it freely. It holds four of the
        /// filter names: File, Model, View and Drawing.
        /// </summary>
        public static List<string> GetFilters()
            {
            List<string> filterProviders = new List<string>();

            filterProviders.Add(DesignLinks.LINK_FILTERTYPE_File);
            filterProviders.Add(DesignLinks.LINK_FILTERTYPE_Model);
            filterProviders.Add(DesignLinks.LINK_FILTERTYPE_Region_View);
            filterProviders.Add(DesignLinks.LINK_FILTERTYPE_Region_Drawing);
            return filterProviders;
            }

        public static IECSchema GetLinkTreeMonikerSchema()
            {
            // On first use, creates schema "BentleyDesignLinksMoniker" version 1.0 with prefix
            // "bdlm" and adds the moniker classes from the leaf and branch types. Later calls
            // return that same instance.
            if (null == s_linkTreeMonikerSchema)
                {
                s_linkTreeMonikerSchema = new Bentley.ECObjects.Schema.ECSchema("BentleyDesignLinksMoniker", 1, 0, "bdlm");
                s_linkTreeMonikerSchema.AddClass(LinkTreeLeaf.CreateMonikerECClass());
                s_linkTreeMonikerSchema.AddClass(LinkTreeBranch.CreateMonikerECClass());
                }
            return s_linkTreeMonikerSchema;
            }

        /// <summary>
        /// Returns null if the tree read does not return 0 or the tree has no root. A moniker that
        /// fails to become a link is skipped silently, and the tree is still returned.
        /// </summary>
        public static ILinkTree CreateLinkTreeFromMonikers(Bentley.Internal.MicroStation.MSBaseMonikerList monikerList)
            {
            ILinkTree tree = null;
            ILinkManager linkMan = LinkManager.Get();
            unsafe
                {
                // The master file pointer becomes the root for the tree read, together with the
                // name "_USTATION_INTERNAL_CREATELINK".
                DgnFile* root = Module1.mdlDgnFileObj_getMasterFile();
                if (0 == linkMan.ReadProjectTreeDirect(ref tree, root, "_USTATION_INTERNAL_CREATELINK", true))
                    {
                    ILinkTreeBranch rootNode = tree.GetRoot();
                    if (null != rootNode)
                        {
                        // Walks from the last moniker down to index 0. Every new link is added
                        // with position argument 0.
                        for (int ii = monikerList.GetCount() - 1; ii >= 0; ii--)
                            {
                            Bentley.Internal.MicroStation.MSBaseMoniker moniker = (Bentley.Internal.MicroStation.MSBaseMoniker)monikerList.GetEntry(ii);
                            Bentley.Internal.MicroStation.MSDocumentMoniker docMoniker = moniker as Bentley.Internal.MicroStation.MSDocumentMoniker;
                            if (null != docMoniker)
                                {
                                DesignLinks.CreateFileLinkFromMoniker(rootNode, docMoniker);
                                }
                            else
                                {
                                Bentley.Internal.MicroStation.MSFolderMoniker folderMoniker = moniker as Bentley.Internal.MicroStation.MSFolderMoniker;
                                if (null != folderMoniker)
                                    {
                                    DesignLinks.CreateFolderLinkFromMoniker(rootNode, folderMoniker);
                                    }
                                }
                            // Each moniker is disposed once it has been handled, including
                            // monikers that are neither document nor folder monikers.
                            IDisposable iDisposable = moniker as IDisposable;
                            if (iDisposable != null)
                                {
                                iDisposable.Dispose();
                                }
                            }

                        return tree;
                        }
                    }
                }

            return null;
            }
        private static Bentley.DesignLinks.IFileLink CreateFileLinkFromMoniker(Bentley.DesignLinks.ILinkTreeBranch parent, Bentley.Internal.MicroStation.MSDocumentMoniker moniker)
            {
            // Uses the moniker's short display name as the node name.
            return CreateFileLinkFromMonikerWithName(parent, moniker, moniker.GetShortDisplayName());
            }
        public static Bentley.DesignLinks.IFileLink CreateFileLinkFromMonikerWithName(Bentley.DesignLinks.ILinkTreeBranch parent, Bentley.Internal.MicroStation.MSDocumentMoniker moniker, string pathName)
            {
            // The type is chosen from the extension of pathName, compared case-insensitively.
            // "Plan.PDF" gives ".PDF", which maps to "PDFFile". Only exact matches count, so
            // ".docx" or ".dgn" keeps the default "FileLink".
            string strType = "FileLink";
            string ext = Path.GetExtension(pathName);

            if (0 == string.Compare(ext, ".doc", true)) strType = "WordFile";
            else if (0 == string.Compare(ext, ".xls", true)) strType = "ExcelFile";
            else if (0 == string.Compare(ext, ".pdf", true)) strType = "PDFFile";
            else if (0 == string.Compare(ext, ".pset", true)) strType = "PrintSetFile";
            else if (0 == string.Compare(ext, ".ips", true)) strType = "PlotSetFile";

            // Null is returned if the manager cannot create a leaf for the chosen type, or if the
            // leaf carries no link.
            ILinkTreeLeaf linkNode = DesignLinks.GetManager().CreateLink(strType);
            if (null == linkNode) return null; //can't create

            ILink link = linkNode.GetLink();
            if (null == link) return null; //no link attached to this node

            linkNode.SetName(pathName); //give it the actual disk filename

            int result = parent.AddChild(linkNode, 0);
            // On -2202 the node is renamed once and added again. For example, "plan.dgn" becomes
            // "plan.dgn [<full display name>]". Any other nonzero result, from either attempt,
            // returns null.
            if (-2202 == result)
                {
                //Already exists at that level, add the display extension so the user will know where the link came from and then add it again.
                pathName = pathName + " [" + moniker.GetDisplayName() + "]";
                linkNode.SetName(pathName); //give it the actual disk filename
                result = parent.AddChild(linkNode, 0);
                }

            if (result != 0) return null;

            // Only a link that implements IFileLink receives the moniker string. Otherwise the
            // method returns null after the node has already been added.
            IFileLink linkFile = link as IFileLink;
            if (null == linkFile) return null; //null link can't set values

            linkFile.SetMonikerString(moniker.GetMonikerString());

            return linkFile;
            }

        /// <summary>
        /// Works the same way as CreateFileLinkFromMonikerWithName, but always uses the
        /// "FolderLink" type and the short display name, with the same single rename-and-retry on
        /// -2202.
        /// </summary>
        private static Bentley.DesignLinks.IFolderLink CreateFolderLinkFromMoniker(Bentley.DesignLinks.ILinkTreeBranch parent, Bentley.Internal.MicroStation.MSFolderMoniker moniker)
            {
            string strType = "FolderLink";
            ILinkTreeLeaf folderLinkNode;
            string strName = moniker.GetShortDisplayName();
            folderLinkNode = DesignLinks.GetManager().CreateLink(strType);
            if (folderLinkNode == null) return null;

            ILink folderLink = folderLinkNode.GetLink();

            if (null == folderLink) return null; //no link attached to this node

            folderLinkNode.SetName(strName);
            int result = parent.AddChild(folderLinkNode, 0);
            if (-2202 == result)
                {
                //Already exists at that level, add the display extension so the user will know where the link came from and then add it again.
                strName = strName + " [" + moniker.GetDisplayName() + "]";
                folderLinkNode.SetName(strName); //give it the actual disk filename
                result = parent.AddChild(folderLinkNode, 0);
                }

            if (result != 0) return null;


            IFolderLink linkFolder = folderLink as IFolderLink;
            if (null == linkFolder) return null; //null link can't set values

            linkFolder.SetMonikerString(moniker.GetMonikerString());

            return linkFolder;
            }



        public static Icon GetBitmapAsIcon(Bitmap bitmap, Color transparentColor)
            {
            // Works on a 24x24 copy, so the caller's bitmap is not resized and does not get a
            // transparent colour.
            Bitmap resizedbitmap = new Bitmap(bitmap, new Size(24, 24));

            Icon icon;

            using (MemoryStream memoryStream = new MemoryStream())
                {
                resizedbitmap.MakeTransparent(transparentColor);
                resizedbitmap.Save(memoryStream, ImageFormat.Icon);
                // Rewinds the stream so that the Icon constructor reads the saved image from its
                // start rather than from the end of the written data.
                memoryStream.Position = 0;
                icon = new Icon(memoryStream);
                }

            return icon;
            }

        public static void AddIConfigrationVariableInvalidationAsynch(IConfigrationVariableInvalidationAsynch a)
            {
            // Module1.arj is called before the handler is passed on to HarvestCache.
            Module1.arj();
            HarvestCache.AddIConfigrationVariableInvalidationAsynch(a);
            }
        }
    } //end namespace
