using System.Collections;
using System.Runtime.InteropServices;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using MsPrint = Bentley.MicroStation.Print;
using Bentley.UI.Controls.WinForms;

#pragma warning disable 0618

namespace Bentley.DesignLinks
{
	/// <summary>
	/// Internal IPlotFileLink implementation: a link to a named plot in a
	/// plot set file.
	/// 
	/// Inherits from PlotLink (which wraps a FileLink) to implement
	/// IPlotFileLink (is a file with a plot).
	/// </summary>
	internal partial class PlotFileLink : PlotLink, IPlotFileLink, IBookmarkProvider
	{
        /// <summary>
        /// Create in the same way as a PlotLink.
        /// </summary>
        /// <param name="leaf">Parent LinkTreeLeaf</param>
        /// <param name="source">Copy from (as in Drag and Drop of a LinkButton).</param>
        /// <param name="dest"> Destination</param>
        public PlotFileLink (ILinkTreeLeaf leaf, PlotFileLink source, ILinkTreeSpec dest) : base (leaf, source, dest)
		{
			// Base constructor copies the FileLink first; here only the plot set moniker and plot
			// name are copied, by reference.
			m_plotSetMonikerString = source.m_plotSetMonikerString;
			m_plotName = source.m_plotName;
		}

        /// <summary>
        /// Create in the same way as a plotlink.  This is used when the Linktree
        /// has no links to copy.  The Link must be created.
        /// </summary>
        /// <param name="leaf">Destination parent LinkTreeLeaf</param>
        public PlotFileLink (ILinkTreeLeaf leaf) : base (leaf) {}

		override public ILink Copy (ILinkTreeLeaf leaf, ILinkTreeSpec dest)
		{
			return (new PlotFileLink (leaf, this, dest));
		}

		override public IECInstance ToECInstance ()
		{
            // Uses the "PlotLink" class with the same property names as PlotModelLink; these must
            // stay in step with FromECInstance.
            IECInstance dataInstance = DesignLinksSchemaHolder.GetSchema().GetClass("PlotLink").CreateInstance();
			
			dataInstance["Moniker"].StringValue		= m_fileLink.GetMonikerString();
			dataInstance["PlotName"].StringValue	= m_plotName;
			dataInstance["PlotSetMoniker"].StringValue = m_plotSetMonikerString;

			return dataInstance;
		}

		override public int FromECInstance (IECInstance dataInstance, ILinkTreeSpec unused)
		{
			m_fileLink.SetMonikerString (dataInstance["Moniker"].StringValue);
			m_plotName = dataInstance["PlotName"].StringValue;	
			m_plotSetMonikerString = dataInstance["PlotSetMoniker"].StringValue;

			return 0;
		}

        /// <summary>
        /// Perform the SelectPlot() action.
        /// </summary>
        /// <param name="log"></param>
        /// <returns>0 on success, 1 if the target could not be opened</returns>
		public override int Follow (ILinkFollowLog log)
		{
			// Following selects the named plot and passes true, so other plots in the set are
			// deselected.
			return (SelectPlot(true) ? 0 : 1);
		}

		override public string GetShortDescription ()
		{
			ILinkTargetSpec targetSpec = GetTargetSpec ();
			// Example: location "plots.plt", name "Sheet1" gives "plots.plt; Sheet1".
			return targetSpec.GetLocationString() + "; " + targetSpec.GetNameString();
		}

		[return: MarshalAs (UnmanagedType.U1)]
        override public bool IsTargetValid()
		{
			return true;
		}

		[return: MarshalAs (UnmanagedType.U1)]
        override public bool IsTargetFullyQualified(ref string reason)
		{
			return true;
		}

		override public ILinkTargetSpec GetTargetSpec()
		{
			// The plot is the region-level target and its set file is the location; both come
			// straight from stored strings, so nothing is loaded.
			string keyString = DesignLinks.TARGETKEY_Region;
			string targetName = DesignLinks.GetLocalizedString("TXT_LINKTYPE_Plot");
			string itemName = m_plotName;
			string filePath = m_plotSetMonikerString;
			
			return new LinkTargetSpec (keyString, targetName, itemName, filePath);
		}

		override public ArrayList GetTargetAncestry()
		{
			 ArrayList ancestry = new ArrayList();

			 AddAllTargetSpecs(ancestry);
			 
			 return ancestry;
		}

		/// <summary>
		/// This hides PlotLink's empty method and is not an override; GetTargetAncestry is
		/// overridden to call this version.
		/// </summary>
		public void AddAllTargetSpecs (ArrayList linkTree)
		{
			ILinkTargetSpec targetspec = GetTargetSpec ();
			if (null != targetspec)
				linkTree.Add(targetspec);

			ILinkTargetSpec plotsetTargetspec = GetPlotSetTargetSpec ();
			if (null != plotsetTargetspec)
				linkTree.Add (plotsetTargetspec);
		}

		public ILinkTargetSpec GetPlotSetTargetSpec()
		{
			Bentley.Internal.MicroStation.MSDocumentManager docMgr = Bentley.Internal.MicroStation.MSDocumentManager.GetInstance ();
			// Moniker for the set file, used only for its display names and disposed right after;
			// a file that does not resolve leaves the name and location null.
			Bentley.Internal.MicroStation.MSDocumentMoniker moniker = docMgr.MonikerFromFileName(m_plotSetMonikerString, null, null);

			string keyString = DesignLinks.TARGETKEY_File;
			string targetName = DesignLinks.GetLocalizedString ("TXT_LINKTYPE_File");
			string itemName = (null != moniker) ? moniker.GetShortDisplayName () : null;
			string filePath = (null != moniker) ? moniker.GetLocationDisplayName () : null;

			if (null != moniker)
				moniker.Dispose();

			return (new LinkTargetSpec (keyString, targetName, itemName, filePath));
		}

		// IBookmarkProvider
		public override ILinkTree LoadBookmarkTree ()
		{
			IBookmarkProvider bp = m_fileLink as IBookmarkProvider;
			return ((null != bp) ? bp.LoadBookmarkTree () : null);
		}

		/// <summary>
		/// Nothing is loaded for a plot, so there is no target object and nothing to release.
		/// </summary>
		override public object GetTargetObject(string ancestryKey)
		{
			return null;
		}

		override public object GetTargetObject()
		{
			return null;
		}

		override public void ReleaseTargetObject (object target, string ancestryKey)
		{
			
		}

		override public void ReleaseTargetObject (object target)
		{
			
		}

		// IPlotFileLink Implementation

		virtual public string PlotSetMonikerString
		{
			get {return m_plotSetMonikerString;}
			set {m_plotSetMonikerString = value;}
		}

		virtual public string PlotName
		{
			get { return m_plotName; }
			set { m_plotName = value; }
		}
        /// <summary>
        /// Select the specified PlotName
        /// </summary>
        /// <param name="deselectOthers">TRUE to deselect the other plots in the PlotSetFile.</param>
        /// <returns>BOOL success</returns>  
        [return: MarshalAs (UnmanagedType.U1)]
        virtual public bool SelectPlot ([MarshalAs(UnmanagedType.U1)] bool deselectOthers)
		{			
			// Opening uses the plot set moniker, not the wrapped FileLink path used by
			// PlotLink.OpenPlotSetFile().
			return PlotLink.OpenPlotSetFile(m_plotSetMonikerString, m_plotName, deselectOthers);
		}

		private string	m_plotName;
		private string	m_plotSetMonikerString;

	}

	internal partial class PlotModelLink : PlotFileLink, IPlotModelLink
	{
		/// <summary>
		/// Factory method for creating a new modellink that matches the filename
		/// and modelname of the plotsetlink.
		/// </summary>
		/// <returns></returns>
		private IModelLink CreateModelLink ()
		{
			//Create the new model link.
			ILinkTreeLeaf	newLeaf = DesignLinks.GetManager().CreateLink(DesignLinks.LINK_TYPEKEY_Model);
			(newLeaf as LinkTreeNode).SetTree(GetTreeNode().GetTree());
			IModelLink link = newLeaf.GetLink() as IModelLink;
			if (null == link)
				return null;

			Bentley.Internal.MicroStation.MSDocumentManager docManager = Bentley.Internal.MicroStation.MSDocumentManager.GetInstance();
			link.SetMonikerString(m_fileLink.GetMonikerString());
			link.SetModelName (m_modelName);
			return link;
		}

        /// <summary>
        /// Create in the same way as a FileLink.
        /// </summary>
        /// <param name="leaf">Parent LinkTreeLeaf</param>
        /// <param name="source">Copy from (as in Drag and Drop of a LinkButton).</param>
        /// <param name="dest"> Destination</param>
        public PlotModelLink (ILinkTreeLeaf leaf, PlotModelLink source, ILinkTreeSpec dest) : base (leaf, source, dest)
		{
			// Copies the source's model link under the new leaf; calling source.ModelLink may
			// first create one on the source.
			if (null != source && null != source.ModelLink)
				m_modelLink = source.ModelLink.Copy (leaf , dest) as IModelLink;
			m_modelName = source.m_modelName;
		}

		override public ILink Copy (ILinkTreeLeaf leaf, ILinkTreeSpec dest)
		{
			return (new PlotModelLink(leaf, this, dest));
		}

		override public IECInstance ToECInstance ()
		{
            // Same class and properties as PlotFileLink plus ModelName; restore reads all four, so
            // the class must define ModelName.
            IECInstance dataInstance = DesignLinksSchemaHolder.GetSchema().GetClass("PlotLink").CreateInstance();
			
			dataInstance["Moniker"].StringValue			= m_fileLink.GetMonikerString();
			dataInstance["PlotName"].StringValue		= PlotName;
			dataInstance["PlotSetMoniker"].StringValue	= PlotSetMonikerString;
			dataInstance["ModelName"].StringValue		= m_modelName;

			return dataInstance;
		}

		override public int FromECInstance (IECInstance dataInstance, ILinkTreeSpec unused)
		{
			m_fileLink.SetMonikerString (dataInstance["Moniker"].StringValue);
			PlotName = dataInstance["PlotName"].StringValue;	
			PlotSetMonikerString = dataInstance["PlotSetMoniker"].StringValue;
			// Only the name is stored. A model link that already exists is not updated, so the new
			// name takes effect only if the model link is created after this.
			m_modelName = dataInstance["ModelName"].StringValue;

			return 0;
		}

		public override int GetImageIndex (NamedImageList imageList, IImageHandler imageHandler)
		{
			// Shares the print definition image and not the FileLink image used by PlotLink.
			return DesignLinkPersistence.DesignLinkImageIndex(imageList, imageHandler, "PrintDefinition");
		}

		public override ILinkTree LoadBookmarkTree ()
		{
			IBookmarkProvider bp = ModelLink as IBookmarkProvider;
			return ((null != bp) ? bp.LoadBookmarkTree () : null);
		}

        #region IModelLink
        /// <summary>
        /// A factory method for setting the modelname.
        /// </summary>
        /// <param name="str"></param>
		public virtual void SetModelName(string str)
		{
			m_modelName = str;
			if (null != this.ModelLink)
				ModelLink.SetModelName(str);	
		}
        /// <summary>
        /// A factory method for getting the modelname.
        /// </summary>
        /// <returns></returns>
		public virtual string GetModelName()
		{
			if (null != this.ModelLink)
				return ModelLink.GetModelName();
			return "";
		}

        /// <summary>
        /// A factory method for getting the model type.
        /// </summary>
        /// <returns></returns>
		public virtual int GetModelType()
		{
			if (null != this.ModelLink)
				return ModelLink.GetModelType();
			return -1;
		}
        [return: MarshalAs(UnmanagedType.U1)]
		public virtual bool IsEmbedded()
		{
			return (null != ModelLink && ModelLink.IsEmbedded());
		}
        #endregion

        /// <summary>
        /// factory method for creating a Document Moniker of the correct type for this link target.
        /// </summary>
        /// <returns>new document moniker</returns>
        public override Bentley.Internal.MicroStation.MSDocumentMoniker CreateMonikerObject()
		{
			if (null != this.ModelLink)
				return ModelLink.CreateMonikerObject();

			return null;
		}

		public virtual string ModelName
		{
			get { return m_modelName; }
			set { m_modelName = value; }
		}

        public IModelLink ModelLink
		{
		get
			{
				// Lazy; a failed creation is tried again on the next access.
				if (null == m_modelLink)
					m_modelLink = CreateModelLink();

				return m_modelLink;
			}
		}		private string m_modelName;
		private IModelLink	m_modelLink;

	}
}
