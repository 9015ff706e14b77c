/*
 * Wraps a DInputID dialog created together with the wrapper. Callers show it modally with
 * ___ShowDialog, then read the entered target through GetTargetID, and Dispose releases the form.
 */
using System.Windows.Forms;

using Bentley.RCM.UI;

namespace Bentley.RCM.TDS
{
  public unsafe class ecManagedInputIDWrapper : System.IDisposable
  {
    DInputID dInputID;

    public ecManagedInputIDWrapper()
    {
      dInputID = new DInputID();
    }

    void _releaseResources()
    {
      if (null != this.dInputID)
      {
        dInputID.Dispose();
      }
    }

    public DialogResult ___ShowDialog()
    {
      return dInputID.ShowDialog();
    }

    /// <summary>
    /// Meant to be read after ___ShowDialog returns; the value comes from the dialog's TargetID
    /// property as it stands.
    /// </summary>
    public string GetTargetID()
    {
      return this.dInputID.TargetID;
    }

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
