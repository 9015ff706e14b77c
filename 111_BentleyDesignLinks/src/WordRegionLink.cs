/*
 * Represents a link to a named region, currently only a bookmark, inside a Word document. It
 * combines an inner FileLink for the document with a region type and a region name. File-level
 * calls are delegated to the inner FileLink. The region appears as a Region-keyed target spec that
 * comes before the file's specs in the ancestry. EC persistence uses the "RegionLink" class, with
 * "RegionType" holding "Bookmark" or an empty string and "RegionName" holding the name. SetTarget
 * and the EC read are the two ways the region fields are set.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.MicroStation;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.DesignLinks
{
    [ClassInterface (ClassInterfaceType.None)]
    internal partial class WordRegionLink : Bentley.DesignLinks.IWordRegionLink
    {
        //---------------------------------------------------------------
        // C++ constructors and factory methods

        public WordRegionLink (ILinkTreeLeaf leaf, WordRegionLink xlink, ILinkTreeSpec dest)
        {
            m_treeNode = leaf;

            // The region type is copied as a value, the file link is copied against the new leaf
            // and destination, and the name is cloned.
            m_targetType = xlink.m_targetType;
            m_fileLink = xlink.m_fileLink.Copy(leaf, dest) as FileLink;
            m_targetName = (null != xlink.m_targetName) ? (string)xlink.m_targetName.Clone() : null;
        }

        public WordRegionLink (ILinkTreeLeaf leaf)
        {
            m_treeNode = leaf;

            // The region type keeps its default value until SetTarget or FromECInstance assigns
            // it.
            m_fileLink = new FileLink(leaf);
        }


        //---------------------------------------------------------------
        // ILink methods

        public virtual ILink Copy (ILinkTreeLeaf leaf, ILinkTreeSpec dest)
        {
            return new WordRegionLink(leaf, this, dest);
        }

        public virtual ILinkTreeLeaf GetTreeNode ()
        {
            return m_treeNode;
        }

        public virtual int GetImageIndex (NamedImageList imageList, IImageHandler imageHandler)
        {
            return DesignLinks.GetCommonImageIndex(imageList, imageHandler, "WordBookmark");
        }

        public virtual String GetShortDescription ()
        {
            // Example: a file description "Spec.docx" and bookmark "Intro" give "Spec.docx;
            // Intro".
            string monStr  = m_fileLink.GetShortDescription();
            string regStr  = GetTargetName();
                   
            return monStr + "; " + regStr;
        }

        public virtual IECInstance ToECInstance ()
        {
            ECSchema schema   = (ECSchema)DesignLinksSchemaHolder.GetSchema();
            IECClass eclass   = schema.GetClass ("RegionLink");
            IECInstance retVal = eclass.CreateInstance();

            if (null != m_fileLink)            // file specification appropriate to import/export
            {
                bool status = false;
                m_fileLink.AddDataToECInstance (ref status, retVal);
            }

            string str;
            // Only Bookmark has a stored name; every other type is written as an empty string.
            if (m_targetType == WordRegionType.Bookmark)
                str = "Bookmark";
            else
                str = String.Empty;
            retVal.SetAsString ("RegionType", str);
            retVal.SetAsString ("RegionName", m_targetName);

            return retVal;
        }

        public virtual int FromECInstance (IECInstance dataInstance, ILinkTreeSpec spec)
        {
            // The read fails early on any nonzero file-link result and leaves the region fields
            // unchanged.
            if (m_fileLink.FromECInstance(dataInstance, spec) != 0)
                return DesignLinks.FAILURE;

            string regTypeStr = dataInstance["RegionType"].StringValue;
            // A null RegionType keeps the current type. Any other string that is not exactly
            // "Bookmark" maps to Invalid; the comparison is case-sensitive.
            if (null != regTypeStr)
            {
                WordRegionType regType = WordRegionType.Invalid;
                if (String.Compare("Bookmark", regTypeStr) == 0)
                    regType = WordRegionType.Bookmark;
                m_targetType = regType;
            }

            m_targetName = dataInstance ["RegionName"].StringValue;
 
            return DesignLinks.SUCCESSFUL;
        }

        public virtual bool IsTargetFullyQualified (ref String reasonMessage)
        {
            return true;
        }

        public virtual ILinkTargetSpec GetTargetSpec ()
        {
            String targetTag = DesignLinks.TARGETKEY_Region;
            // The path column shows the localized region type, which is empty for anything that is
            // not a bookmark.
            String path      = GetTargetTypeString();
            String target    = GetTargetName();
            String suffix    = GetPath();

            return new LinkTargetSpec(targetTag, path, target, suffix);
        }

        public virtual object GetTargetObject(String ancestryKey)
        {
            // The Region key refers to the region itself and returns this link's tree node; other
            // keys go to the file link. A null key throws.
            if (ancestryKey.Equals(DesignLinks.TARGETKEY_Region))
                return m_treeNode;
            
            return m_fileLink.GetTargetObject(ancestryKey);
        }

        public virtual object GetTargetObject ()
        {
            return GetTargetObject (DesignLinks.TARGETKEY_Region);
        }

        public virtual void ReleaseTargetObject(object target, String ancestryKey)
        {
            // Region-level targets hold nothing, so only file-level keys are passed on to be
            // released.
            if (!ancestryKey.Equals(DesignLinks.TARGETKEY_Region))
                m_fileLink.ReleaseTargetObject(target, ancestryKey);
        }

        public virtual void ReleaseTargetObject (object target)
        {
            ReleaseTargetObject (target, DesignLinks.TARGETKEY_Region);
        }

        public virtual ArrayList GetTargetAncestry ()
        {
            ArrayList retVal = new ArrayList();
            // The region spec comes first, followed by the file link's own specs.
            retVal.Add (GetTargetSpec());
            m_fileLink.AddAllTargetSpecs(retVal);
            return retVal;
        }

        public virtual String BuildSuggestedName (ILinkTreeBranch contextParent, bool fullContext)
        {
            return DesignLinks.BuildLinkSuggestedName(this, contextParent, fullContext);
        }

        public virtual LinkTypeFilter GetLinkTypeFilter ()
        {
            return null;
        }


        //---------------------------------------------------------------
        // IWordRegionLink methods

        public virtual WordRegionType GetTargetType ()
        {
            return m_targetType;
        }

        public virtual String GetTargetName ()
        {
            return m_targetName;
        }

        public virtual String GetStyle ()
        {
            // No style or match value is kept, so these always return null and 0.
            return null;
        }

        public virtual int GetMatch ()
        {
            return 0;
        }

        /// <summary>
        /// The match argument is not stored. The type and name are taken without checks, the node
        /// is marked dirty, and the result is always true.
        /// </summary>
        public virtual bool SetTarget (WordRegionType type, String name, int match)
        {
            m_targetType = type;
            m_targetName = name;

            m_treeNode.SetDirty();
            return true;
        }
        
        
        //---------------------------------------------------------------
        // IFileLink methods

        public virtual void SetMonikerString (String str)
        {
            m_fileLink.SetMonikerString(str);
        }

        public virtual String GetMonikerString ()
        {
            return m_fileLink.GetMonikerString();
        }

        public virtual void SetPath (String path)
        {
            m_fileLink.SetPath(path);
        }

        public virtual String GetPath ()
        {
            return m_fileLink.GetPath();
        }

        public virtual int Follow (ILinkFollowLog log)
        {
            return m_fileLink.Follow(log);
        }

        public virtual Bentley.Internal.MicroStation.MSDocumentMoniker CreateMonikerObject () 
        {
            return m_fileLink.CreateMonikerObject();
        }


        //---------------------------------------------------------------

        public String GetTargetTypeString	()
        {
            // The text is localized for bookmarks and empty for every other region type.
            if (GetTargetType() == WordRegionType.Bookmark)
                return DesignLinks.GetLocalizedString("TXT_LINKTYPE_WordBookmark");
            return String.Empty;
        }
        

        //---------------------------------------------------------------
        // Implementation fields and methods

        protected ILinkTreeLeaf m_treeNode;
        protected FileLink		m_fileLink;
        protected WordRegionType m_targetType;
        protected String		m_targetName;

    } // class WordRegionLink
} // Bentley.DesignLinks
