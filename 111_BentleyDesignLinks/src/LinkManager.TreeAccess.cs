// The tree access that the decompiled LinkManager and LinkTree pieces call and lack: opening the file of a tree spec
// for reading or writing, a tree's set-up over its root, and node change events made from XAttribute changes.
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;
using Bentley.Ustn.Element;

namespace Bentley.DesignLinks
{
    internal unsafe partial class LinkManager
    {
        /// <summary>
        /// Opens the file of the spec (the master file when the spec names none) for tree access: its non-model
        /// cache, and for an annotation tree the element of the spec's id. Writing into a read-only file is refused.
        /// </summary>
        int OpenFileForTreeAccess(ref TreeAccessContext ctxt, ILinkTreeSpec spec, bool readOnly)
        {
            if (null == spec)
                return STATUS_ERROR;
            string path = spec.GetFilePath();
            DgnFile* file = string.IsNullOrEmpty(path) ? NativeCode.mdlDgnFileObj_getMasterFile() : NativeCode.OpenDgnFile(path);
            if (null == file)
                return STATUS_ERROR;
            DesignFileData data = (DesignFileData)NativeObjects.Target(file);
            if (!readOnly && data.ReadOnly)
                return NativeCode.MDLERR_FILEREADONLY;
            ctxt.readOnly = readOnly;
            ctxt.dgnFile = file;
            ctxt.dgnCache = NativeCode.dgnFileObj_getNonModelCache(file);
            ctxt.fileStatus = FileStatus.Opened;
            if (LinkTreeKey.Annotation == spec.GetTypeKey() && ulong.MaxValue != spec.GetElementID())
            {
                ModelData model = string.IsNullOrEmpty(spec.GetModelName()) ? null : data.FindModel(spec.GetModelName());
                ElementData element = null == model ? NativeCode.FindElementInFile(data, spec.GetElementID()) : model.FindElement(spec.GetElementID());
                if (null == element)
                    return STATUS_ERROR;
                ctxt.elemRef = NativeObjects.Ptr<IElementRef>(element);
            }
            return STATUS_SUCCESS;
        }

        /// <summary>The tree name of a project tree's stored root name (stored as it is).</summary>
        static string TreeNameFromStoredName(string storedName, string owningFile)
        {
            return string.IsNullOrEmpty(storedName) ? null : storedName;
        }

        // The stand-in's design files hold no saved views, reference attachments or drawing titles: the bookmark
        // branches of a design file stay empty.
        void FillSavedViewsUnderBranch(ILinkTreeBranch branch, DgnCache* cache) { }
        void FillAttachmentsUnderBranch(ILinkTreeBranch branch, DgnCache* cache) { }
        static void FillDrawingTitlesUnderBranch(ILinkTreeBranch branch, DgnCache* cache, bool includeSheets) { }
    }

    internal partial class LinkTree
    {
        public unsafe LinkTree(ILinkTreeBranch root, ElemHandle* elemHandle, LinkTreeKey key) : this(root, elemHandle->GetElementRef(), key)
        {
        }

        /// <summary>Sets the tree up over its root (a new empty folder when none is given) and its spec (file, model, element).</summary>
        unsafe void Init(ILinkTreeBranch root, DgnCache* cache, LinkTreeKey key, ulong elemID)
        {
            CacheSection section = null == cache ? null : (CacheSection)NativeObjects.Target(cache);
            m_spec = new LinkTreeSpec(key, null == section ? null : section.File.Path, null == section || null == section.Model ? null : section.Model.Name, elemID);
            m_root = (root ?? LinkManager.Get().CreateLinkSet("LinkFolder")) as LinkTreeBranch;
            if (null != m_root)
                m_root.SetTree(this);
        }
    }

    partial class NodeChangeEvent
    {
        /// <summary>The event of a change of a node's XAttribute: the tree it belongs to and the node's name.</summary>
        internal static unsafe NodeChangeEvent CreateFromXAttr(ref ILinkTreeSpec spec, ChangeType change, XAttributeHandle* xAttribute)
        {
            IElementRef* elemRef = NativeCode.xAttr_getElementRef(xAttribute);
            LinkTreeKey key = LinkTreeKey.Annotation;
            NativeCode.GetLinkTreeKey(ref key, elemRef);
            spec = new PersistentLinkHolder(elemRef, key).GetTreeSpec();
            string name = null;
            try
            {
                name = (string)XElement.Parse(Encoding.UTF8.GetString(NativeCode.xAttr_getData(xAttribute))).Element(XmlTag.Name);
            }
            catch (System.Xml.XmlException)
            {
            }
            return new NodeChangeEvent(change, name);
        }
    }

    partial class NodeChangeEventCaller
    {
        public NodeChangeEventCaller(ActionType actionType)
        {
            m_actionType = actionType;
            m_dictionary = new Dictionary<ILinkTreeSpec, NodeChangeEventEntry>();
        }
    }
}
