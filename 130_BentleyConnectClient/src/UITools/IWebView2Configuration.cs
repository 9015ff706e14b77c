// Written from its implementation (ClientWebView2Configuration) and caller (OidcAuthFlowWindow): the embedded
// browser's settings the sign-in window asks for.
using System.Collections.Generic;
using Microsoft.Web.WebView2.Core;

namespace Bentley.Connect.Client.UITools
{
    public interface IWebView2Configuration
    {
        string RuntimeFolder { get; }
        string ProfileFolder { get; }
        bool ShowDebugTools { get; }
        bool EnableNetworkLogCapture { get; }
        string NetworkLogMode { get; }
        CoreWebView2EnvironmentOptions GetEnvironmentOptions(string logFileNamePrefix, List<string> customSchemes = null, bool addDefaultSchemeIfExist = true);
    }
}
