// Bentley.RCM.UI.Common as the bridge (199) uses it: the dialogs' form bases, help ids and the right-click entry.
using System;
using Telerik.WinControls.UI;

namespace Bentley.RCM.UI.Common
{
    /// <summary>A dialog with a help topic.</summary>
    public partial class StandardForm : RadForm
    {
        public string HelpContextId { get; set; } = HelpContextIds.Contents;
    }

    /// <summary>A dialog that tells its owner when it closes.</summary>
    public partial class BaseForm : StandardForm
    {
        public delegate void OnCloseDialog();
        public event OnCloseDialog CallbackOnClosingDialog;

        protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
        {
            CallbackOnClosingDialog?.Invoke();
            base.OnFormClosing(e);
        }
    }

    public static class HelpContextIds
    {
        public const string Contents = "Contents";
        public const string AutoRouting_Pre_Check_Entry_Points = "AutoRouting_Pre_Check_Entry_Points";
    }

    public partial class GUIRightClickMenuEntry
    {
    }

    public partial class ECPersistence
    {
    }
}
