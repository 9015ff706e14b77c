/*
 * Wraps a DLabelingTool dialog created along with the wrapper. ___ShowDialog shows it modally and
 * returns the user's result, GetLabelSettings reads the settings string afterwards, and Dispose
 * releases the form.
 */
using System.Windows.Forms;

using Bentley.RCM.UI;

namespace Bentley.RCM.TDS
{
  public unsafe class ecManagedLabelingToolWrapper : System.IDisposable
  {
    DLabelingTool dLabelingTool;
    
    public ecManagedLabelingToolWrapper()
    {
      dLabelingTool = new DLabelingTool();
    }

    void _releaseResources()
    {
      if (null != this.dLabelingTool)
      {
        dLabelingTool.Dispose();
      }
    }

    public DialogResult ___ShowDialog()
    {
      return this.dLabelingTool.ShowDialog();
    }

    public string GetLabelSettings()
    {
      return this.dLabelingTool.LabelSettings;
    }

    /// <summary>
    /// Dispose(false) does nothing, so the form is released only by an explicit Dispose call.
    /// </summary>
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean disposing)
    {
      if (disposing == true)
      {
        _releaseResources();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
