// Stand-in for the ActiveX wrapper of the Internet Explorer WebBrowser control (AxSHDocVw.AxWebBrowser), which
// needs COM and is not on Mono: the framework's WebBrowser with the members the EC content view calls.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public partial class AxWebBrowser : WebBrowser, ISupportInitialize
    {
        /// <summary>The control that contains the ActiveX control (kept for the callers; the framework control needs none).</summary>
        public ContainerControl ContainingControl { get; set; }

        /// <summary>The saved ActiveX state from the designer resources (not used by the framework control).</summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>Opens the URL; the flags, target frame, post data and headers of the ActiveX call are not used.</summary>
        public void Navigate(string url, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
        {
            Navigate(url);
        }
    }
}
