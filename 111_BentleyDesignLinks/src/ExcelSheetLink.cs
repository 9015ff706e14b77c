/*
 * Represents a link to one worksheet inside an Excel file by pairing an inner FileLink, which
 * locates the workbook, with a sheet name. File-level operations such as path, moniker, following
 * and file target specs are delegated to the inner FileLink. The sheet itself appears as a
 * Model-keyed target spec placed in front of the file's specs in the ancestry. EC persistence uses
 * the shared "RegionLink" class and stores the sheet name in its "ModelName" property alongside
 * the file data.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.MicroStation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.DesignLinks
{
    [ClassInterface (ClassInterfaceType.None)]
    internal partial class ExcelSheetLink : Bentley.DesignLinks.IExcelSheetLink
    {
        //---------------------------------------------------------------
        // C++ constructors and factory methods

        public ExcelSheetLink (ILinkTreeLeaf leaf, ExcelSheetLink xlink, ILinkTreeSpec dest)
        {
            // The inner FileLink is copied against the new leaf and destination spec, and the
            // sheet name is cloned, so the copy is attached to the new leaf.
            m_treeNode  = leaf;
            m_fileLink  = xlink.m_fileLink.Copy (leaf, dest) as FileLink;
            m_sheetName = (null != xlink.m_sheetName) ? (string)xlink.m_sheetName.Clone() : null;
        }

        public ExcelSheetLink (ILinkTreeLeaf leaf)
        {
            m_treeNode = leaf;
            // The inner file link shares the same leaf, so both objects report the same tree node.
            m_fileLink = new FileLink (leaf);
        }


        //---------------------------------------------------------------
        // ILink methods

        public virtual ILink Copy (ILinkTreeLeaf leaf, ILinkTreeSpec dest)
        {
            return new ExcelSheetLink (leaf, this, dest);
        }

        public virtual ILinkTreeLeaf GetTreeNode ()
        {
            return m_treeNode;
        }

        public virtual int GetImageIndex (Bentley.UI.Controls.WinForms.NamedImageList imageList, Bentley.UI.Controls.WinForms.IImageHandler imageHandler)
        {
            return DesignLinks.GetCommonImageIndex (imageList, imageHandler, "ExcelBookmark");
        }

        public virtual String GetShortDescription ()
        {
            // Example: a file description "Book.xlsx" and sheet "Sheet1" give "Book.xlsx; Sheet1".
            String monDescStr  = m_fileLink.GetShortDescription();
            String targetName  = GetSheetName();

            return monDescStr + "; " + targetName;
        }

        public virtual IECInstance ToECInstance ()
        {
            ECSchema schema = (ECSchema)DesignLinksSchemaHolder.GetSchema();
            IECClass eclass = schema.GetClass ("RegionLink");
            IECInstance retVal = eclass.CreateInstance();

            // The file link writes its own properties into the same instance; the status it
            // returns is ignored.
            if (null != m_fileLink) // file specification appropriate to import/export
            {
                bool status = false;
                m_fileLink.AddDataToECInstance (ref status, retVal);
            }

            // The sheet name goes into "ModelName" of the shared RegionLink class.
            retVal.SetAsString ("ModelName", m_sheetName);
            return retVal;
        }

        public virtual int FromECInstance (IECInstance dataInstance, ILinkTreeSpec spec)
        {
            // A nonzero result from the file link fails the whole read before the sheet name is
            // touched.
            if (0 != m_fileLink.FromECInstance (dataInstance, spec))
                return DesignLinks.FAILURE;

            // The sheet name is taken as is, so a missing value can leave it null.
            m_sheetName = dataInstance ["ModelName"].StringValue;
            return DesignLinks.SUCCESSFUL;
        }

        public virtual bool IsTargetFullyQualified (ref String reasonMessage)
        {
            return true;
        }

        public virtual ILinkTargetSpec GetTargetSpec ()
        {
            String targetTag = DesignLinks.TARGETKEY_Model;
            String path      = DesignLinks.GetLocalizedString("TXT_LINKTYPE_ExcelWorkSheet");
            String target    = GetSheetName();
            // The suffix is the workbook path, which ties the sheet spec to its file.
            String suffix    = GetPath();

            return new LinkTargetSpec (targetTag, path, target, suffix);
        }

        public virtual object GetTargetObject (String ancestryKey)
        {
            // The Model key refers to the sheet itself and returns this link's tree node; any
            // other key goes to the file link. A null key throws.
            if (ancestryKey.Equals(DesignLinks.TARGETKEY_Model))
                return m_treeNode;
            return m_fileLink.GetTargetObject(ancestryKey);
        }

        public virtual object GetTargetObject ()
        {
            return GetTargetObject (DesignLinks.TARGETKEY_Model);
        }

        public virtual void ReleaseTargetObject (object target, String ancestryKey)
        {
            // Nothing is held for the sheet level, so only non-Model keys are released through the
            // file link.
            if (!ancestryKey.Equals(DesignLinks.TARGETKEY_Model))
                m_fileLink.ReleaseTargetObject (target, ancestryKey);
        }

        public virtual void ReleaseTargetObject (object target)
        {
            ReleaseTargetObject (target, DesignLinks.TARGETKEY_Model);
        }

        public virtual System.Collections.ArrayList GetTargetAncestry ()
        {
            System.Collections.ArrayList retVal = new System.Collections.ArrayList();
            // The sheet spec comes first, followed by the file link's specs.
            AddAllTargetSpecs (retVal);
            return retVal;
        }

        public virtual String BuildSuggestedName (ILinkTreeBranch contextParent, bool fullContext)
        {
            return DesignLinks.BuildLinkSuggestedName (this, contextParent, fullContext);
        }

        public virtual LinkTypeFilter GetLinkTypeFilter()
        {
            return null;
        }


        //---------------------------------------------------------------
        // IExcelSheetLink methods

        public virtual String GetSheetName()
        {
            return m_sheetName;
        }

        public virtual void SetSheetName (String name)
        {
            // The name is not validated; any value, including null, is stored and the node is
            // marked dirty.
            m_sheetName = name;

            m_treeNode.SetDirty();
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
            return m_fileLink.Follow(log) ;
        }

        public virtual Bentley.Internal.MicroStation.MSDocumentMoniker CreateMonikerObject()
        {
            return m_fileLink.CreateMonikerObject();
        }

        public void AddAllTargetSpecs (ArrayList specs)
        {
            ILinkTargetSpec targetSpec = GetTargetSpec();
            // A null spec is skipped, but the file specs are still appended.
            if (null != targetSpec)
                specs.Add (targetSpec);

            m_fileLink.AddAllTargetSpecs(specs);
        }

        //---------------------------------------------------------------

        private  ILinkTreeLeaf m_treeNode;
        private  FileLink      m_fileLink;
        private  String        m_sheetName;

	} // class ExcelSheetLink
} // Bentley.DesignLinks
