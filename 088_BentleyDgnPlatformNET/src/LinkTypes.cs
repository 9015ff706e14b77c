// The link base that 088's link classes (WordHeadingLink, WordBookmarkLink …) derive from, and the Excel sheet link
// that DgnLinkManagerHandler reads: a link wraps its native link. Resolving or opening a link's target document
// (the host's link handlers) is not done here.
using System;

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnLink
        {
        internal unsafe Bentley.DgnPlatform.NativeLink* m_native;

        internal unsafe DgnLink (Bentley.DgnPlatform.NativeLink* native) { m_native = native; }

        internal unsafe Bentley.DgnPlatform.DgnLink* GetNativeP () { return (Bentley.DgnPlatform.DgnLink*)m_native; }
        }

    /// <summary>A link to a sheet of an Excel workbook: the workbook's file link and the sheet's name.</summary>
    internal sealed partial class ExcelSheetLink : DgnLink
        {
        internal unsafe ExcelSheetLink (Bentley.DgnPlatform.NativeLink* native) : base (native) { }

        public unsafe void SetSheetName (string sheetName) { Bentley.DgnPlatform.Store.NativeBag.Set (m_native, "SheetName", sheetName); }

        public unsafe string GetSheetName () { return Bentley.DgnPlatform.Store.NativeBag.Get<string> (m_native, "SheetName"); }

        /// <summary>The workbook's file link; none until the host's link handler has resolved the workbook.</summary>
        public unsafe DgnFileLink GetFileLink () { return Bentley.DgnPlatform.Store.NativeBag.Get<DgnFileLink> (m_native, "FileLink"); }
        }
    }

namespace Bentley.DgnPlatformNET
    {
    /// <summary>A link to a design file or document: the document's moniker.</summary>
    public partial class DgnFileLink : DgnLink
        {
        internal unsafe DgnFileLink (Bentley.DgnPlatform.DgnFileLink* native) : base ((Bentley.DgnPlatform.NativeLink*)native) { }

        /// <summary>The moniker of the linked document.</summary>
        public unsafe DgnDocumentMoniker GetMoniker () { return Bentley.DgnPlatform.Store.NativeBag.Get<DgnDocumentMoniker> (m_native, "Moniker"); }

        /// <summary>Points the link at another document.</summary>
        public unsafe void SetMoniker (DgnDocumentMoniker moniker, bool relativePath)
            {
            Bentley.DgnPlatform.Store.NativeBag.Set (m_native, "Moniker", moniker);
            Bentley.DgnPlatform.Store.NativeBag.Set (m_native, "RelativePath", relativePath);
            }
        }
    }
