// The ActiveX browser members the editor framework's HTML viewer (198) calls, over the framework's WebBrowser:
// Navigate2, the NavigateComplete2 event, and ExecWB's print and save-as commands (their dialogs).
using System;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);

    public class DWebBrowserEvents2_NavigateComplete2Event
    {
        public object pDisp;
        public object uRL;

        public DWebBrowserEvents2_NavigateComplete2Event(object pDisp, object uRL)
        {
            this.pDisp = pDisp;
            this.uRL = uRL;
        }
    }

    public partial class AxWebBrowser
    {
        private DWebBrowserEvents2_NavigateComplete2EventHandler m_navigateComplete2;

        public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2
        {
            add
            {
                if (null == m_navigateComplete2)
                    Navigated += (s, e) => m_navigateComplete2?.Invoke(this, new DWebBrowserEvents2_NavigateComplete2Event(this, e.Url?.ToString()));
                m_navigateComplete2 += value;
            }
            remove { m_navigateComplete2 -= value; }
        }

        /// <summary>Opens the URL; the flags, target frame, post data and headers are not used.</summary>
        public void Navigate2(ref object url, ref object flags, ref object targetFrameName, ref object postData, ref object headers) => Navigate(Convert.ToString(url));

        public void ExecWB(SHDocVw.OLECMDID command, SHDocVw.OLECMDEXECOPT option, ref object input, ref object output)
        {
            if (SHDocVw.OLECMDID.OLECMDID_PRINT == command)
                ShowPrintDialog();
            else if (SHDocVw.OLECMDID.OLECMDID_SAVEAS == command)
                ShowSaveAsDialog();
        }
    }
}

namespace SHDocVw
{
    public enum OLECMDID { OLECMDID_SAVEAS = 4, OLECMDID_PRINT = 6 }

    public enum OLECMDEXECOPT { OLECMDEXECOPT_DODEFAULT = 0, OLECMDEXECOPT_PROMPTUSER = 1, OLECMDEXECOPT_DONTPROMPTUSER = 2 }
}
