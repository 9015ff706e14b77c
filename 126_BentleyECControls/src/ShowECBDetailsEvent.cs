/*
 * Defines an event recognised by a fixed application string and event code 0. Its only payload is
 * the FocusIfOpen flag, which is set once in the constructor and is read-only afterwards.
 */
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.Controls {
  public class ShowECBDetailsEvent : ECEvent {
    public static readonly string APPLICATION = "Bentley.ConfigurableECPlugin.ShowECBDetailsEvent";
    internal const int EVENTCODE = 0;

    private bool m_focusIfOpen;
    public bool FocusIfOpen { get { return m_focusIfOpen; } }

    public override string Application { get { return APPLICATION; } }
    public override int EventCode { get { return EVENTCODE; } }

    public ShowECBDetailsEvent(bool focusIfOpen) {
      m_focusIfOpen = focusIfOpen;
    }
  }
}
