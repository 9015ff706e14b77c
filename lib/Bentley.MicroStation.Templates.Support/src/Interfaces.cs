// The template support library's interfaces, enums and small value types, written from the template manager
// add-in's (112) calls: the edit dialogs that show a data tree, the property grid's owner, the owner of a node
// collection, and the status codes its operations return.
using System;
using Bentley.ECObjects.Instance;

namespace Bentley.MicroStation.Templates.Support
    {
    /// <summary>A dialog that edits one or more data trees; the extension manager tells it of file and data changes.</summary>
    public interface IECXDataTreeEditDialogs
        {
        void DesignFileOpened ();
        void DesignFileClosing ();
        void DialogClosing ();
        void ClearPropertyGridInstanceChangeProcessing (ECXDataTree dataTree);
        void RefreshTreeData (ECXDataTree dataTree);
        void SelectNodeToEdit (ECXDataTreeNode dataNode);
        void RefreshPropertyGridData (ECXDataTree dataTree);
        }

    /// <summary>The control that hosts a template data grid and clears it.</summary>
    public interface IPropertyGridParent
        {
        void ClearPropertyGrid ();
        }

    /// <summary>What the dialog manager asks of the template manager (the template manager implements it).</summary>
    public interface IDialogManagerToTemplateManager
        {
        }

    /// <summary>A data tree node or file entry that holds child nodes.</summary>
    public interface IECXDataTreeNodeCollectionOwner
        {
        ECXDataTreeNodeCollection Nodes { get; }
        ECXDataTree ParentTree { get; }
        bool IsInActiveFile { get; }
        bool IsReadOnly { get; }
        string DgnFileName { get; }
        int GetNodeCount (bool includeSubTrees);
        }

    public enum ReturnStatus
        {
        Success = 0,
        SUCCESS = 0,
        SUCCESSFUL = 0,
        Failure = 1,
        FAILURE = 1,
        ERROR = 32768,
        RETURN_STATUS_SUCCESS = 0,
        RETURN_STATUS_ERROR = 32768,
        GENERAL_ERROR = 32768,
        GENERAL = 32768,
        RETURN = 32769,
        }

    public enum RelativePositionType
        {
        ABOVE = 0,
        BELOW = 1,
        }

    /// <summary>Where the icons of the icon tools come from.</summary>
    public enum IconSources
        {
        XA = 0,
        InBitGraphics = 1,
        SourceDlibs = 2,
        dgnlib = 2,
        SourceDll = 3,
        SourceIcoFile = 4,
        icofile = 4,
        SourceMdlResourceFile = 5,
        }
    }
