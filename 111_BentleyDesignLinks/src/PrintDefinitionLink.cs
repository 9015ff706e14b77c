/*
 * Links a tree leaf to one print definition inside a print set file, which is identified by the
 * file's moniker string plus the definition's GUID. Only those two strings are persisted through
 * the EC instance. The print definition is loaded lazily from the file on first use of
 * PrintDefinition. A model link to the definition's source design file is likewise built lazily
 * and backs the model, moniker, path and bookmark members. Target specs are assembled from
 * definition, folder and file, most specific first, to form the link's ancestry.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using MsPrintUtil = Bentley.MicroStation.Print.PrintUtilities;
using Bentley.UI.Controls;

#pragma warning disable 0618

namespace Bentley.DesignLinks
{
    /// <summary>
    /// Print definition links.  
    /// </summary>
    internal class PrintDefinitionLink : IPrintDefinitionLink, IBookmarkProvider
    {
        /// <summary>
        /// Leaf that owns this link; its name supplies the second half of GetShortDescription.
        /// </summary>
        ILinkTreeLeaf m_treeNode;

        /// <summary>
        /// Key of the print definition within its print set, compared by GetItemFromFolderByGuid
        /// when the definition is loaded.
        /// </summary>
        string m_guid;
        /// <summary>
        /// Moniker string of the print set file, used directly as the file spec to read and as the
        /// location in target specs.
        /// </summary>
        string m_printSetMonikerString;
        
        /// <summary>
        /// Cached result of CreatePrintDefinition; it stays null when loading fails, so the load is
        /// retried on each access.
        /// </summary>
        Bentley.MicroStation.Print.IPrintDefinition m_printDefinition;
        /// <summary>
        /// Cached model link; when CreateModelLink returns null it is rebuilt on the next ModelLink
        /// access.
        /// </summary>
        private IModelLink m_modelLink;

        // Functions definitions:
        private IModelLink CreateModelLink()
        {
	        // The model link is encapsulated under this link's own tree node rather than placed in
	        // the tree as a separate leaf.
	        IModelLink link = DesignLinks.GetManager().CreateEncapsulatedLink(DesignLinks.LINK_TYPEKEY_Model, m_treeNode) as IModelLink;
	        if (null == link)
		        return link;

            // Only CAD print definitions carry a source file and master model; for other kinds the
            // bare model link is returned without a moniker or model name.
            Bentley.MicroStation.Print.ICadPrintDefinition cadPrintDef = this.PrintDefinition as Bentley.MicroStation.Print.ICadPrintDefinition;
	        if (null == cadPrintDef)
		        return link;
        	
	        Bentley.Internal.MicroStation.MSDocumentManager docManager = Bentley.Internal.MicroStation.MSDocumentManager.GetInstance();	
	        string targetFile = cadPrintDef.SourceFspec.Ufs;
	        // The moniker is used only to obtain its string and is disposed straight away; if the
	        // file yields no moniker, the link keeps no moniker but still gets the model name.
	        Bentley.Internal.MicroStation.MSDocumentMoniker moniker = docManager.MonikerFromFileName(targetFile, null, null);
	        if (null != moniker)
	        {
		        link.SetMonikerString(moniker.GetMonikerString());
		        moniker.Dispose();
	        }
	        link.SetModelName(cadPrintDef.MasterModelName);
	
	        return link;
        }

        /// <summary>
        /// Create (and initialize) the print definition.
        /// </summary>
        /// <returns></returns>
        private Bentley.MicroStation.Print.IPrintDefinition CreatePrintDefinition()
        {
	        // Each failure along the chain returns null: no print manager, no print set, or an
	        // unreadable file. PrintDefinition then treats the definition as absent.
	        Bentley.MicroStation.Print.IPrintManager pm = Bentley.MicroStation.Print.PrintManagerProxy.GetLocalPrintManager();
	        if (null == pm)
		        return null;
        	
	        Bentley.MicroStation.Print.IPrintSet ps = pm.CreatePrintSet();
	        if (null == ps)
		        return null;
        	
	        // Requires m_printSetMonikerString to be set first, by FromECInstance or
	        // PrintSetMonikerString; the GUID lookup below likewise needs m_guid.
	        if (!ps.ReadPrintSetFile(new Bentley.Print.FileSpec(m_printSetMonikerString)))
		        return null;
        	
	        return MsPrintUtil.GetItemFromFolderByGuid(ps.Items, m_guid);
        }

        #region ILink implementation

        /// <summary>
        /// The print definition and model link are taken as the same object references as the
        /// source, not as new copies, so both links share them; dest is not used.
        /// </summary>
        public PrintDefinitionLink (ILinkTreeLeaf leaf, PrintDefinitionLink source, ILinkTreeSpec dest)
        {
	        m_treeNode = leaf;
	
	        m_printSetMonikerString = source.m_printSetMonikerString;
	        m_guid = source.m_guid;
	        m_printDefinition = source.m_printDefinition;

	        // Because m_modelLink is reused, the copy's model link stays encapsulated under the
	        // source's leaf rather than the new one.
	        m_modelLink = source.m_modelLink;
        }

        /// <summary>
        /// Leaves every other field null; FromECInstance or the property setters must supply the
        /// print set and definition before use.
        /// </summary>
        public PrintDefinitionLink  (ILinkTreeLeaf leaf)
        {
	        m_treeNode = leaf;
        }

        public virtual ILink Copy (ILinkTreeLeaf leaf, ILinkTreeSpec dest)
        {
	        return new PrintDefinitionLink (leaf, this, dest);
        }

        /// <summary>
        /// Nothing is stored locally; the name reaches only the model link, which is created here
        /// on demand if needed.
        /// </summary>
        public virtual void SetModelName(string str)
        {
	        if (null != this.ModelLink)
		        ModelLink.SetModelName(str);	
        }

        /// <summary>
        /// Returns an empty string, and GetModelType returns -1, when no model link can be built.
        /// </summary>
        public virtual string GetModelName()
        {
	        if (null != this.ModelLink)
		        return ModelLink.GetModelName();
	        return "";
        }

        public virtual int GetModelType()
        {
	        if (null != this.ModelLink)
		        return ModelLink.GetModelType();
	        return -1;
        }

        public virtual ILinkTreeLeaf GetTreeNode ()
        {
	        return m_treeNode;
        }

        /// <summary>
        /// Get image index for matching image in imagelist.<br> 
        /// It is the recomended usage that the <b>Entity</b> use IImageHandler interface to determine if an image is already loaded<br>
        /// and only implement this function if handleing this by a more advanced DataEntityLoader.<p>
        /// This function simply loads the image if it is not loaded and returns the index.
        /// </summary>
        /// <param name="imagelist">The <see cref="NamedImageList"/> to use for cached image indecies.</param>
        /// <param name="imageHandler">The <see cref="IImageHandler"/> imagehandler is used to lookupt or create an image source in the <see cref="NamedImageList"/></param>
        /// <returns>The index for the image in the <see cref="NamedImageList"/></returns>
        public virtual int GetImageIndex(NamedImageList imagelist,IImageHandler imageHandler)
        {
	        return DesignLinkPersistence.DesignLinkImageIndex(imagelist, imageHandler, "PrintDefinition");
        }

        public virtual string GetShortDescription()
        {
	        // Joins the target spec's location and the tree node's name with "; ", using an empty
	        // name when there is no tree node.
	        ILinkTargetSpec linkTargetSpec = this.GetTargetSpec();

	        ILinkTreeLeaf treeNode = m_treeNode;
	        return linkTargetSpec.GetLocationString() + "; " + ((null != treeNode) ? treeNode.GetName () : "");
        }

        public virtual IECInstance ToECInstance()
        {
	        IECSchema schema = DesignLinksSchemaHolder.GetSchema();
	        IECClass eclass = schema.GetClass("CadPrintDefinitionLink");

	        // Only the GUID and the print set moniker are written; the definition and model link
	        // are rebuilt from them after loading.
	        IECInstance inst = eclass.CreateInstance();
        	
	        inst["PrintDefGuid"].StringValue = m_guid;
	        inst["PrintDefMoniker"].StringValue = m_printSetMonikerString;
        	
	        return inst;
        }

        public virtual int FromECInstance(IECInstance dataInstance, ILinkTreeSpec unused)
        {
	        // Any definition or model link already cached is kept, so reading new values here does
	        // not reload them.
	        m_guid = dataInstance["PrintDefGuid"].StringValue;
	        m_printSetMonikerString = dataInstance["PrintDefMoniker"].StringValue;
	        return 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsTargetValid ()
        {
	        // Reading both properties forces the lazy load of the print set file and the model
	        // link.
	        return (null != PrintDefinition && null != ModelLink && ModelLink.IsTargetValid());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsTargetFullyQualified (ref string reason)
        {
	        return true;
        }

        public virtual int Follow (ILinkFollowLog log)
        {
	        if(PrintDefinition != null)
	        {
		        // The key is taken from the loaded definition rather than from m_guid; without a
		        // definition, 32768 is returned and the adapter is not called.
		        string guid = ((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).Key.ToString();
		        return PrintSetFileAdapter.OpenPrintSetFile(m_printSetMonikerString, guid);
	        }
	        return 32768;
        }

        public virtual ILinkTargetSpec GetTargetSpec()
        {
	        string keyString = DesignLinks.TARGETKEY_Region;
	        string targetName = DesignLinks.GetLocalizedString("TXT_LINKTYPE_PrintDefinition");
	        string itemName = (null != PrintDefinition) ? ((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).Name : null;
	        // When the definition sits in a sub-folder rather than directly in the print set, the
	        // location becomes the moniker string, a comma and space, then the folder's full name
	        // built with a backslash separator.
	        string filePath = PrintSetMonikerString;
	        if (null != PrintDefinition && null != ((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).ParentFolder && ((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).PrintSet != ((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).ParentFolder)
		        filePath += ", " + ((Bentley.MicroStation.Print.IPrintSetItem)((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).ParentFolder).GetFullName("\\");

	        return new LinkTargetSpec(keyString, targetName, itemName, filePath);
        }

        public virtual object GetTargetObject (string ancestryKey)
        {
	        // Only the region key yields an object, the loaded print definition; every other key
	        // gets null.
	        if (ancestryKey.Equals(DesignLinks.TARGETKEY_Region))
	        {
		        return PrintDefinition;
	        }
	        return null;
        }

        public virtual object GetTargetObject ()
        {
	        // Forwards the model key, which goes through the key comparison in the overload above.
	        return GetTargetObject(DesignLinks.TARGETKEY_Model);
        }
        
        public virtual void ReleaseTargetObject (object target, string ancestryKey)
        {
	        // do nothing.
        }

        public virtual void ReleaseTargetObject (object target)
        {
	        // Release is a no-op in both overloads because GetTargetObject hands out the cached
	        // definition, which this link keeps.
	        ReleaseTargetObject(target, DesignLinks.TARGETKEY_Model);
        }

        public virtual ArrayList GetTargetAncestry ()
        {
	        // The list holds two or three specs, because GetTargetSpec and GetPrintSetTargetSpec
	        // always return a spec and the folder spec is optional.
	        ArrayList linkTree = new ArrayList();
	        AddAllTargetSpecs (linkTree);
	        return linkTree;
        }

        /// <summary>
        /// The context parent is the branch holding the link. If it is not provided then <paramref name="fullContext"/>
        /// will show part of the context description together with the title of the link, if a context is provided
        /// then the part of the context new to the link will be shown together with the title of the link.
        /// </summary>
        /// <param name="contextParent">The parent <see cref="ILinkTreeBranch"/> holding the link.</param>
        /// <param name="fullContext"> If set to <c>true</c> show the full context description including titles etc. If set to <c>false</c> show the 
        /// additional context from the <paramref name="contextParent"/> together with the title of the link.</param>
        /// <returns>A <see cref="string"/> holding the suggested name.</returns>
        public virtual string BuildSuggestedName(ILinkTreeBranch contextParent, [MarshalAs(UnmanagedType.U1)] bool fullContext)
        {
            return (DesignLinkPersistence.DesignLinkBuildSuggestedName(this, contextParent, fullContext));
        }

        public virtual LinkTypeFilter GetLinkTypeFilter()
        {
	        return null;
        }

        #endregion

        #region IPrintDefinitionLink

        public virtual Bentley.MicroStation.Print.IPrintDefinition PrintDefinition 
	        {
		        get
		        {
			        // The first read loads the print set file; later reads return the cached
			        // object unless the load failed.
			        if (null == m_printDefinition)
				        m_printDefinition = CreatePrintDefinition ();
			        return m_printDefinition; 
		        }
		        set
		        {
			        // The field is assigned before CreateModelLink runs, because that method reads
			        // this property to find the source file and master model.
			        m_printDefinition = value;
			        if (null != value)
			        {
				        m_modelLink = CreateModelLink ();
				        // The GUID is refreshed from the new definition's key so that ToECInstance
				        // persists the new target; a null value leaves the old GUID and model link
				        // in place.
				        m_guid = ((Bentley.MicroStation.Print.IPrintSetItem)value).Key.ToString();	
			        }
		        }
	        }

	        public virtual string PrintSetMonikerString
	        {
		        get { return m_printSetMonikerString; }
		        set { m_printSetMonikerString = value; }
	        }

	        public virtual string GuidString
	        {
		        // Reads the key from the loaded definition, so it returns null when the print set
		        // cannot be read, even if m_guid is set.
		        get { return (String) (((null == PrintDefinition) ? null : ((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).Key.ToString())); }
	        }

           public IModelLink ModelLink
            {
            get 
	            {
		            if (null == m_modelLink)
			            m_modelLink = CreateModelLink();

		            return m_modelLink;
	            }
            }
	        public virtual void SetMonikerString(string str)
	        {
		        // Moniker and path calls go to the model link, so they address the design file
		        // behind the definition, not the print set file.
		        if (null != this.ModelLink)
			        ModelLink.SetMonikerString(str);	
	        }

	        public virtual string GetMonikerString()
	        {
		        if (null != this.ModelLink)
			        return ModelLink.GetMonikerString();
		        return "";
	        }

	        public virtual void SetPath(string path)
	        {
		        if (null != this.ModelLink)
			        ModelLink.SetPath(path);		
	        }

	        public virtual string GetPath()
	        {
		        if (null != this.ModelLink)
			        return ModelLink.GetPath();
		        return "";
	        }

	        public virtual Bentley.Internal.MicroStation.MSDocumentMoniker CreateMonikerObject()
	        {
		        if (null != this.ModelLink)
			        return ModelLink.CreateMonikerObject();

		        return null;
	        }
        #endregion
        #region IBookmarkProvider
        public virtual ILinkTree LoadBookmarkTree ([MarshalAs(UnmanagedType.U1)]bool showProgress)
        {
	        return LoadBookmarkTree();
        }

        public virtual ILinkTree LoadBookmarkTree ()
        {
	        // Bookmarks come from the model link's design file; if it is missing or provides no
	        // bookmarks, null is returned.
	        IBookmarkProvider bp = this.ModelLink as IBookmarkProvider;
	        return ((null != bp) ? bp.LoadBookmarkTree() : null);
        }

        public virtual void DiscardBookmarkTreeCachedValue()
        {
	        // do nothing....
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsBookmarkTreeCachedValueStale()
        {
	        return false;
        }


        /// <returns>A string to be used as the cache key for the linkTree.</returns>
        public virtual string GetBookmarkTreeIdentifier ()
        {
	        // Built from the short description, so two links with the same location and leaf name
	        // share a cache key.
	        return "PrintDefinition://" + GetShortDescription();
        }

        /// <returns>Returns true if the target is to be considered a bookmark tree folder.
        /// If so, the shell will show a folder structure the the results of a Harvest()
        /// or the result of harvesting the results of a Collect(), including recursively.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsBookmarkTreeVisibleFolder ()
        {
	        return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsBookmarkTreeHarvested ()
        {
	        return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CanBookmarkTreeContainLinkTypeFilter (LinkTypeFilter linkTypeFilter)
        {
	        return false;
        }
        #endregion

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsEmbedded()
        {
	        return (null != ModelLink && ModelLink.IsEmbedded());
        }

        #region IPrintDefinitionLink
        public ILinkTargetSpec GetParentFolderTargetSpec()
        {
	        // A folder spec is produced only for a definition nested in a folder; definitions
	        // directly under the print set, or not loaded, get null.
	        if (null != PrintDefinition && null != ((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).ParentFolder && ((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).PrintSet != ((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).ParentFolder)
	        {
		        string keyString = DesignLinks.TARGETKEY_Folder;

		        string targetName = DesignLinks.GetLocalizedString("TXT_LINKTYPE_PrintFolder");
		        string itemName = ((Bentley.MicroStation.Print.IPrintSetItem)((Bentley.MicroStation.Print.IPrintSetItem)PrintDefinition).ParentFolder).GetFullName("\\");
		        string filePath = m_printSetMonikerString;
		        return new LinkTargetSpec(keyString, targetName, itemName, filePath);
	        }
	        return null;
        }

        public ILinkTargetSpec GetPrintSetTargetSpec()
        {
	        Bentley.Internal.MicroStation.MSDocumentManager docMgr = Bentley.Internal.MicroStation.MSDocumentManager.GetInstance();
	        // Display names are read before the moniker is disposed; a file with no moniker yields
	        // a spec with null name and location.
	        Bentley.Internal.MicroStation.MSDocumentMoniker moniker = docMgr.MonikerFromFileName(PrintSetMonikerString, null, null);

	        string keyString = DesignLinks.TARGETKEY_File;
	        string targetName = DesignLinks.GetLocalizedString("TXT_LINKTYPE_File");
	        string itemName = (null != moniker) ? moniker.GetShortDisplayName() : null;
	        string filePath = (null != moniker) ? moniker.GetLocationDisplayName() : null;

	        if (null != moniker)
		        moniker.Dispose();

	        return new LinkTargetSpec (keyString, targetName, itemName, filePath);
        }


        #endregion

        #region LinkTreeLeaf
        public void AddAllTargetSpecs (ArrayList linkTree)
        {
            // Specs are added from most specific to least: the definition region, its folder if
            // nested, then the print set file.
            ILinkTargetSpec targetSpec = this.GetTargetSpec();
	        if (null != targetSpec)
		        linkTree.Add (targetSpec);

	        ILinkTargetSpec folderTargetSpec = this.GetParentFolderTargetSpec ();
	        if (null != folderTargetSpec)
		        linkTree.Add(folderTargetSpec);

	        ILinkTargetSpec filetargetSpec = this.GetPrintSetTargetSpec ();
	        if (null != filetargetSpec)
		        linkTree.Add (filetargetSpec); 

        }
        #endregion
    }
}
