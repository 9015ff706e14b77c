/*
 * Wraps a DOptions dialog created with the wrapper. ___ShowDialog shows it modally and returns the
 * result, and Dispose releases the form.
 */
using System.Windows.Forms;

using Bentley.RCM.UI;
using Bentley.RCM.UI.Options;

namespace Bentley.RCM.TDS
{
  public unsafe class ecManagedOptionsWrapper : System.IDisposable
  {
    DOptions _oOptions;

    public ecManagedOptionsWrapper()
    {
      _oOptions = new DOptions();
    }

    void _releaseResources()
    {
      if (null != this._oOptions)
      {
        _oOptions.Dispose();
      }
    }

    public DialogResult ___ShowDialog()
    {
      return _oOptions.ShowDialog();
    }

    void _OnInitDialog()
    {

    }

    /// <summary>
    /// Dispose(false) leaves the form alone, so the dialog is released only through an explicit
    /// Dispose call.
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
