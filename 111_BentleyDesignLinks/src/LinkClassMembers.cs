// Members of the link classes that their interfaces and callers use and that the decompiled pieces lack.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Bentley.Internal.MicroStation;
using System.Text.RegularExpressions;
using Bentley.UI.Controls.WinForms;

namespace Bentley.DesignLinks
{
    internal partial class FileLink
    {
        /// <summary>The adapter of the target's kind (by its file extension), made once; null for other files.</summary>
        public FileLinkAdapter GetFileAdapter()
        {
            if (!m_adapterInitialized)
            {
                m_adapterInitialized = true;
                string path = GetPath();
                switch ((Path.GetExtension(path ?? "") ?? "").ToLowerInvariant())
                {
                    case ".dgn": case ".dwg": case ".dxf": case ".cel": case ".dgnlib":
                        m_adapter = new DgnFileAdapter(this);
                        break;
                    case ".doc": case ".docx":
                        m_adapter = new WordFileAdapter(this);
                        break;
                    case ".xls": case ".xlsx":
                        m_adapter = new ExcelFileAdapter(this);
                        break;
                    case ".pdf":
                        m_adapter = new PDFFileAdapter(this);
                        break;
                    case ".pset":
                        m_adapter = new PrintSetFileAdapter(this);
                        break;
                }
            }
            return m_adapter;
        }

        /// <summary>Opens the target through its adapter; a target no adapter follows, or a missing one, gives ERROR.</summary>
        public virtual int Follow(ILinkFollowLog log)
        {
            FileLinkAdapter adapter = GetFileAdapter();
            if (!IsTargetValid() || null == adapter || !adapter.HandlesFollow())
                return DesignLinks.ERROR;
            return adapter.Follow(log);
        }

        public virtual int GetImageIndex(NamedImageList imageList, IImageHandler imageHandler)
        {
            FileLinkAdapter adapter = GetFileAdapter();
            string subType = null == adapter ? DesignLinks.LINK_FILTERTYPE_File_Other : adapter.GetFileFilterSubType();
            return DesignLinks.GetCommonImageIndex(imageList, imageHandler, "File" + subType);
        }

        /// <summary>The target of the file key: what the adapter opens, else the link's own leaf.</summary>
        public virtual object GetTargetObject(string ancestryKey)
        {
            if (!ancestryKey.Equals(DesignLinks.TARGETKEY_File))
                return null;
            FileLinkAdapter adapter = GetFileAdapter();
            if (null != adapter && adapter.HandlesTargetObject())
                return adapter.GetTargetObject();
            return GetTreeNode();
        }
    }

    internal partial class DgnFileAdapter
    {
        public DgnFileAdapter(FileLink fileLink) : base(fileLink)
        {
            string ext = (Path.GetExtension(fileLink.GetPath() ?? "") ?? "").ToLowerInvariant();
            m_format = ".dwg" == ext ? DgnFileFormatType.DWG_File : ".dxf" == ext ? DgnFileFormatType.DXF_File : DgnFileFormatType.Dgn_File;
        }

        /// <summary>Whether the target is a design file that can be read.</summary>
        public override bool IsTargetValid()
        {
            return null != DgnFileObject.LoadFile(m_fileLink.GetPath(), 1, false);
        }

        /// <summary>Opens the design file in the host as its active file.</summary>
        public override int Follow(ILinkFollowLog follow)
        {
            try
            {
                Bentley.MicroStation.Session.Instance.OpenDesignFile(m_fileLink.GetPath());
                return DesignLinks.SUCCESSFUL;
            }
            catch (IOException)
            {
                return DesignLinks.ERROR;
            }
        }
    }

    internal partial class FolderLink
    {
        /// <summary>Opens the folder's bookmark tree as the followed target: the folder must exist.</summary>
        public virtual int Follow(ILinkFollowLog log)
        {
            return IsTargetValid() ? DesignLinks.SUCCESSFUL : DesignLinks.ERROR;
        }
    }

    internal partial class ModelLink
    {
        public virtual int Follow(ILinkFollowLog log)
        {
            return m_fileLink.Follow(log);
        }

        public virtual object GetTargetObject(string ancestryKey)
        {
            if (ancestryKey.Equals(DesignLinks.TARGETKEY_Model))
                return GetTreeNode();
            return m_fileLink.GetTargetObject(ancestryKey);
        }

        public virtual string BuildSuggestedName(ILinkTreeBranch contextParent, bool fullContext)
        {
            return BuildSuggestedName(contextParent, fullContext, 0, null);
        }

        public virtual int GetModelType()
        {
            return m_modelType;
        }

        public virtual ILinkTree LoadBookmarkTree()
        {
            return null;
        }
    }

    internal partial class RegionLink
    {
        public virtual int Follow(ILinkFollowLog log)
        {
            return m_modelLink.Follow(log);
        }

        public virtual object GetTargetObject(string ancestryKey)
        {
            if (ancestryKey.Equals(DesignLinks.TARGETKEY_Region))
                return GetTreeNode();
            return m_modelLink.GetTargetObject(ancestryKey);
        }

        public virtual bool IsTargetValid()
        {
            return m_modelLink.IsTargetValid();
        }
    }

    internal partial class ConfigurationVariableLink
    {
        /// <summary>The value with each $(NAME) replaced by that variable's value (empty when it has none).</summary>
        public virtual string ExpandedValue
        {
            get
            {
                string value = Value;
                return null == value ? null : Regex.Replace(value, @"\$\(([^()]*)\)", m => System.Environment.GetEnvironmentVariable(m.Groups[1].Value) ?? "");
            }
        }

        public virtual bool IsTargetValid()
        {
            return !string.IsNullOrEmpty(ExpandedValue);
        }
    }

    internal partial class ExcelSheetLink
    {
        public virtual bool IsTargetValid()
        {
            return m_fileLink.IsTargetValid();
        }
    }

    internal partial class WordRegionLink
    {
        public virtual bool IsTargetValid()
        {
            return m_fileLink.IsTargetValid();
        }
    }

    internal partial class WordHeadingLink
    {
        public virtual int Follow(ILinkFollowLog log)
        {
            return m_fileLink.Follow(log);
        }

        public virtual bool IsTargetValid()
        {
            return m_fileLink.IsTargetValid();
        }

        /// <summary>Only headings are targets of a heading link.</summary>
        public virtual bool SetTarget(WordRegionType type, string name, int match)
        {
            if (WordRegionType.Heading != type)
                return false;
            m_regionType = type;
            m_treeNode.SetName(name);
            return true;
        }
    }

    partial class URLLink
    {
        /// <summary>Opens the address (the host's web browser or key-in, by its scheme).</summary>
        public virtual int Follow(ILinkFollowLog log)
        {
            if (null == m_URL)
                return DesignLinks.ERROR;
            m_URL.Follow();
            return DesignLinks.SUCCESSFUL;
        }

        public virtual int GetImageIndex(NamedImageList imageList, IImageHandler imageHandler)
        {
            return DesignLinks.GetCommonImageIndex(imageList, imageHandler, "URLLink");
        }

        /// <summary>Sets the address; false when it isn't an address.</summary>
        public virtual bool SetAddress(string address)
        {
            HyperLink url = HyperLink.Parse(null, address);
            if (null == url)
                return false;
            m_URL = url;
            m_treeNode.SetDirty();
            return true;
        }
    }

    internal partial class PlotLink
    {
        public virtual ILinkTree LoadBookmarkTree()
        {
            IBookmarkProvider bp = m_fileLink as IBookmarkProvider;
            return null != bp ? bp.LoadBookmarkTree() : null;
        }

        public virtual bool CanOpenPlotSetFile()
        {
            return null != m_fileLink && m_fileLink.IsTargetValid();
        }
    }

    internal partial class PlotFileLink
    {
        public virtual bool CanSelectPlot()
        {
            return !string.IsNullOrEmpty(m_plotName) && !string.IsNullOrEmpty(m_plotSetMonikerString);
        }
    }

    internal partial class LinkNodeArray
    {
        /// <summary>The nodes as clipboard text: a line each of their path names.</summary>
        public virtual string GetClipboardData()
        {
            List<string> lines = new List<string>();
            foreach (ILinkTreeNode node in m_array)
                lines.Add(node.GetPathName());
            return string.Join(System.Environment.NewLine, lines.ToArray());
        }
    }

    internal partial class LinkTree
    {
        /// <summary>Rebases the moniker of every link from the tree's file folder onto destPath.</summary>
        public virtual void TransformToNewBasePath(string destPath)
        {
            string sourcePath = Path.GetDirectoryName(m_spec.GetFilePath() ?? "") + @"\";
            if (null != m_root)
                m_root.TransformToNewBasePath(sourcePath, destPath);
        }
    }
}
