// The RCM dialogs the native app opens through the bridge (199), written from the bridge's calls.
using System;
using System.Windows.Forms;
using Bentley.RCM.UI.Common;


namespace Bentley.RCM.UI
{
    /// <summary>A manager dialog: the object tree grids, with an action button and a cancel button.</summary>
    public partial class BaseManager : BaseForm
    {
        public delegate void Action1ButtonClick(object sender, EventArgs e);
        public delegate void CancelButtonClick(object sender, EventArgs e);
        public event Action1ButtonClick CallbackOnAction1ButtonClick;
        public event CancelButtonClick CallbackOnCancelButtonClick;
        public ObjectTreeGridHandler objectTreeProperties = new ObjectTreeGridHandler();
        bool _contentChanged;

        public BaseManager()
        {
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            ok.Click += (o, e) => { CallbackOnAction1ButtonClick?.Invoke(o, e); Close(); };
            cancel.Click += (o, e) => { CallbackOnCancelButtonClick?.Invoke(o, e); Close(); };
            objectTreeProperties.Dock = DockStyle.Fill;
            Controls.Add(objectTreeProperties);
            Controls.Add(ok);
            Controls.Add(cancel);
            objectTreeProperties.ContentChanged += () => _contentChanged = true;
        }

        public bool ___IsContentChanged => _contentChanged;

        public void ___ResetContentChanged(bool pi_bChanged)
        {
            _contentChanged = pi_bChanged;
        }
    }
    public partial class DAutoRotingEntryPoints : BaseManager { }
    public partial class DIDManager : BaseManager { }
    public partial class DPanelManager : BaseManager { }
    public partial class DDisplayManager : BaseManager { }
    public partial class DCollaborationManager : BaseManager { }
    public partial class DCableSizing : BaseManager { }
    public partial class DCableSizeLookUpTables : BaseManager { }
    public partial class DCableDrums : BaseManager { }
    public partial class DCableManager : BaseManager { }
    public partial class DXlsImport : BaseForm { }
    public partial class DLabelingTool : BaseForm { }
    public partial class DInputID : BaseForm { }
    public partial class DiModelImport : BaseForm { }
    public partial class DSetEquipmentName : BaseForm { }
    public partial class DRacewayCreation : BaseForm { }
    public partial class DFindEquipmentNoCable : BaseForm { }
    public partial class DFind : BaseForm { }
    public partial class DFilter : BaseManager { }
    public partial class DEquipmentManager : BaseForm { }
    public partial class DDesignFileRegister : BaseForm { }
    public partial class DCFCFillInfo : BaseForm { }
    public partial class DConcreteTrenchSupportTool : BaseForm { }
    public partial class NavigationTool : BaseForm { }
    public partial class RacewayHangerPlacement : BaseForm { }
    public partial class TrenchSupportPlacement : BaseForm { }
    public partial class CPEdit : BaseForm { }
    public partial class Info2UI2 : BaseForm { }
    public partial class EquipmentMapImport : BaseForm { }
    public partial class DesignSyncImportForOpenPlant : BaseForm { }
    public partial class DesignSyncImport : BaseForm { }
    public partial class DbConfig : BaseForm { }
    public partial class EquipmentInfoInSchema { }
    public partial class CableInfoInSchema { }
    public partial class EquipmentMapInShcema { }
    public partial class EquipmentInfo { }
    public enum ImportIModelType { }
}
namespace Bentley.RCM.UI.Options { public partial class DOptions : Bentley.RCM.UI.Common.BaseForm { } }
namespace Bentley.RCM.UI.OutputManager { public partial class DOutputManager : Bentley.RCM.UI.Common.BaseForm { } }
namespace Bentley.RCM.UI
{
    public partial class DbConfig { public bool ReturnVal { get; set; } }
    public partial class DInputID { public string TargetID { get; set; } }
    public partial class DLabelingTool { public string LabelSettings { get; set; } }
}
namespace Bentley.RCM.UI
{
    public partial class DCFCFillInfo { public ObjectTreeGridHandler objectTreePropertiesMgr = new ObjectTreeGridHandler(); }

    public partial class DEquipmentManager
    {
        public ObjectTreeGridHandler _placeEQPTreeGrid = new ObjectTreeGridHandler();
        public ObjectTreeGridHandler _createModifyEQPTreeGrid = new ObjectTreeGridHandler();
        public string EquipmentName { get; set; }
        public bool IsCanceled => DialogResult == DialogResult.Cancel;
        public string ___getEQPName() => EquipmentName;
    }

    /// <summary>The navigation tool: a table of the elements the native navigator steps through.</summary>
    public partial class NavigationTool
    {
        public ObjectTreeGridHandler objectTreeProperties = new ObjectTreeGridHandler();
        public void ___addOperation(GridOperation pi_oOP) => objectTreeProperties.___AddOperation(pi_oOP);
        public void ___processOperations() => objectTreeProperties.___ProcessOperations();
        public void ___refreshTableElement() => objectTreeProperties.radGridViewData.Refresh();
        public void ___disposeAll() => Dispose();
    }
}
namespace Bentley.RCM.UI.OutputManager
{
    public partial class DOutputManager
    {
        public const string ___ResourceNodeTag = "Resource";
        public const string ___ResourceNameAttr = "Name";
        public const string ___ResourceLockedTag = "Locked";
    }
}
namespace Bentley.RCM.UI
{
    public delegate void PropertyItemValueChanging(ref string pi_cValue);

    public partial class DConcreteTrenchSupportTool
    {
        public string ___cSupportParameters { get; set; }
        public event PropertyItemValueChanging CallbackOnPropertyItemValueChanging;
    }

    /// <summary>A placement dialog: tells its owner when it opens and which tool command the user chose.</summary>
    public partial class TrenchSupportPlacement
    {
        public event Action CallbackOnInitDialog;
        public event Action<string> CallbackOnCallUICommand;
        protected override void OnShown(EventArgs e) { CallbackOnInitDialog?.Invoke(); base.OnShown(e); }
        public void ___CallUICommand(string pi_cCommand) => CallbackOnCallUICommand?.Invoke(pi_cCommand);
    }

    public partial class RacewayHangerPlacement
    {
        public event Action CallbackOnInitDialog;
        public event Action<string> CallbackOnCallUICommand;
        public event Action CallbackRefreshHangerPreView;
        public event Action CallbackModifyHanger;
        protected override void OnShown(EventArgs e) { CallbackOnInitDialog?.Invoke(); base.OnShown(e); }
        public void ___CallUICommand(string pi_cCommand) => CallbackOnCallUICommand?.Invoke(pi_cCommand);
        public void ___RefreshPreview() => CallbackRefreshHangerPreView?.Invoke();
        public void ___ModifyHanger() => CallbackModifyHanger?.Invoke();
    }
}
