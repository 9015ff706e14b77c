// Stand-in for the Internet Explorer HTML document COM interop (Microsoft.mshtml): only the interfaces and members
// that the advisor calls. The document class (CLSID 25336920-03F9-11CF-8FD0-00AA00686F13) is a Windows COM server;
// it can't be created here, so the callers' creation fails and they take their error path.
using System.Collections;

namespace mshtml
{
    public interface IHTMLElement
    {
        string innerText { get; set; }
    }

    public interface IHTMLElementCollection : IEnumerable
    {
        int length { get; }
    }

    public interface IHTMLDocument2
    {
        void write(params object[] psarray);
    }

    public interface HTMLDocument : IHTMLDocument2
    {
        IHTMLElementCollection getElementsByTagName(string v);
    }
}
