/*
 * A link leaf whose target is a HyperLink, either a URI or a key-in. It is stored in an EC
 * instance as one "URL" string, the full address with its scheme, and rebuilt from it through
 * HyperLink.Parse. The target counts as valid exactly when a HyperLink is present. Its target spec
 * labels the link as a key-in or a URL by the HyperLink type, and its target object is its own
 * tree leaf.
 */
using System;
using System.Collections;
using Bentley.Interop.MicroStationDGN;
using Bentley.ECObjects.Instance;
using Bentley.MicroStation;
using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;
using NamedImageList = Bentley.UI.Controls.WinForms.NamedImageList;

namespace Bentley.DesignLinks
	{
	partial class URLLink : IURLLink
		{
		// members
		protected ILinkTreeLeaf m_treeNode;
		protected HyperLink m_URL;

		private void AddDataToECInstance(IECInstance dataInstance)
			{
			// With no HyperLink the property is left unset, which FromECInstance reads back as no
			// URL.
			if (null != m_URL)
				{
				dataInstance.SetAsString("URL", GetAddress());
				}
			} // end AddDataToECInstance()

		// ctors
		public URLLink(ILinkTreeLeaf leaf, URLLink src, ILinkTreeSpec dest)
			{
			m_treeNode = leaf;
			// The HyperLink is copied through HyperLink.Copy, so the two links never share one;
			// dest is not used.
			m_URL = (null != src.m_URL) ? src.m_URL.Copy() : null;
			} // end Ctor()

		public URLLink(ILinkTreeLeaf leaf)
			{
			m_treeNode = leaf;
			} // end Ctor()

		// interface methods
		public virtual int FromECInstance(IECInstance src, ILinkTreeSpec treeSpec)
			{
			// Cleared first so that a null property also clears an earlier value. The result is
			// always LINK_NONE, even when m_URL stays null.
			m_URL = null;
			if (!src["URL"].IsNull)
				{
				m_URL = HyperLink.Parse(src["URL"].StringValue);
				} // end if valid
			return (int) LinkError.LINK_NONE;
			} // end FromECInstance()


		public virtual IECInstance ToECInstance()
			{
			IECClass ecClass = DesignLinksSchemaHolder.GetSchema().GetClass("URLLink");
			IECInstance dataInstance = ecClass.CreateInstance();
			AddDataToECInstance(dataInstance);
			return dataInstance;
			} // end ToECInstance()

		public virtual ILink Copy(ILinkTreeLeaf leaf, ILinkTreeSpec dest)
			{
			return new URLLink(leaf, this, dest);
			} // end Copy()

		public virtual bool IsTargetValid()
			{
			return (null != m_URL);
			} // end IsTargetValid()

		public virtual bool IsTargetFullyQualified(ref string extFullTarget)
			{
			return true;
			}


		public virtual ILinkTreeLeaf GetTreeNode()
			{
			return m_treeNode;
			} // end GetTreeNode()

		public virtual string GetShortDescription()
			{
			return GetAddress();
			} // end GetShortDescription()

		public virtual ILinkTargetSpec GetTargetSpec()
			{
			string ancestryLevel = DesignLinks.TARGETKEY_Address;
			string displayType;
			// Only a UStation HyperLink is labeled as a key-in; a URI or a missing URL gets the
			// URL label.
			if (null != m_URL && HyperLink.Type.UStation == m_URL.type)
				{
				displayType = DesignLinks.GetLocalizedString("TXT_LINKTYPE_KEYIN");
				}
			else
				{
				displayType = DesignLinks.GetLocalizedString("TXT_LINKTYPE_URL");
				}
			// Both the friendly name and the extra info are the full address, scheme included.
			string displayFriendlyName = GetAddress();
			string adfInfo = GetAddress();
			return new LinkTargetSpec(ancestryLevel, displayType, displayFriendlyName, adfInfo);
			} // end GetTargetSpec()

		public virtual object GetTargetObject(string ancestryKey)
			{
			return m_treeNode;
			} // end GetTargetObject()

		public virtual object GetTargetObject()
			{
			return GetTargetObject(DesignLinks.TARGETKEY_Address);
			} // end GetTargetObject()

		public virtual void ReleaseTargetObject(object target, string ancestryKey)
			{
			} // end ReleaseTargetObject()

		public virtual void ReleaseTargetObject(object target)
			{
			ReleaseTargetObject(target, DesignLinks.TARGETKEY_Address);
			} // end ReleaseTargetObject()

		public virtual ArrayList GetTargetAncestry()
			{
			ArrayList arrayList = new ArrayList();
			ILinkTargetSpec targetSpec = GetTargetSpec();
			if (null != targetSpec)
				arrayList.Add(targetSpec);
			return arrayList;
			} // end GetTargetAncestry()

		public virtual string BuildSuggestedName(ILinkTreeBranch contextParent, bool fullContext)
			{
			return DesignLinksLinkNameUtilities.Build_SuggestedUrlLinkName(this, contextParent, fullContext);
			} // end BuildSuggestedName()

		public virtual LinkTypeFilter GetLinkTypeFilter()
			{
			return null; // this type is not associated with any filter
			}

		public virtual string GetAddress()
			{
			// Uses ToString, which keeps the scheme (a key-in stored as "ustnkeyin:fit view" stays
			// whole), not HyperLink.Address, which drops it.
			return null != m_URL ? m_URL.ToString() : null;
			} // end GetAddress()
		} // end class URLLink
	} // end namespace
