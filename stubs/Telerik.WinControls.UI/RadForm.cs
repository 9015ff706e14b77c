// Stand-in for Telerik's themed form as 199's RCM dialogs use it: a plain WinForms form.
namespace Telerik.WinControls.UI
{
    public partial class RadForm : System.Windows.Forms.Form
    {
    }
}
