/*
 * Defines a UI event that carries a repository connection and caller-supplied extended parameters.
 * Handlers recognise it by its fixed application key and event code.
 */
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;
using Bentley.Collections;

namespace Bentley.EC.Controls {
  public class InvokeTreeManagerDialog : AUIEvent {

    public static readonly string ApplicationKey = "Bentley.Controls.InvokeTreeManagerDialog";
    public const int EventCodeKey = 1;

    private IExtendedParameters m_extendedParameters;

    /// <summary>
    /// The connection must be non-null, because its Session is read while calling the base
    /// constructor; a null connection throws before the parameters are stored.
    /// </summary>
    public InvokeTreeManagerDialog(RepositoryConnection connection, IExtendedParameters extendedParameters) : base(connection.Session, null, null, connection) {
      m_extendedParameters = extendedParameters;
    }

    public override string Application {
      [System.Diagnostics.DebuggerStepThrough]
      get { return ApplicationKey; }
    }

    public override int EventCode {
      [System.Diagnostics.DebuggerStepThrough]
      get { return EventCodeKey; }
    }

    public IExtendedParameters ExtendedParameters {
      [System.Diagnostics.DebuggerStepThrough]
      get { return m_extendedParameters; }
    }
    
  }

}
