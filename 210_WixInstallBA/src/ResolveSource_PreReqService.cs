/*
 * Collects prerequisite ids with the bundle package ids that depend on them and asks a
 * prerequisite mapping service for a download URL for each prerequisite. It then points each
 * matching package's download source in the bootstrapper engine at that URL. Callers register
 * pairs with Add, then call ConnectAndUpdateDownloadSource, which runs TryConnectingBentleyServer
 * and remembers success so later calls skip the network. A ProtocolException raises
 * OnResolveSourceFailedNeedProxyAuthentication so a handler can gather proxy credentials and call
 * TryConnectingBentleyServer again with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Xml;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WixInstallBA
{
    public partial class ResolveSource_PreReqService
    {
        // The setup's model, which the bootstrapper application holds.
        static SetupModel SetupModel => WixInstallBA.SetupModel;
        /// <summary>
        /// Map to store the Prereq id with its associate package ids
        /// Key: Prereq ids
        /// Value: the corresponding key's package ids, delimited by ';'
        /// </summary>
        private Dictionary<string, string> _packagesToDownload = new Dictionary<string, string>();

        /// <summary>
        /// Becomes true after a full pass over a service response, even one that resolved nothing;
        /// once true, ConnectAndUpdateDownloadSource returns without calling the service.
        /// </summary>
        private bool _isResolvedSources = false;

        /// <summary>
        /// Holds lower-cased package ids so IsUrlResolvedForThisPackage matches regardless of case.
        /// </summary>
        List<string> _packageForWhichUrlIsResolved = new List<string>();

        public bool IsDownloadSourcesResolved => _isResolvedSources;

        // Invokes Proxy authentication view
        public ResolveSourceFailedNeedProxyAuthentication OnResolveSourceFailedNeedProxyAuthentication;

        public void Add(string prgId, string packageId)
        {
            // A repeated prerequisite id appends to its entry: Add("P1","A") then Add("P1","B")
            // stores "A;B", which TryConnectingBentleyServer splits back apart.
            if (_packagesToDownload.ContainsKey(prgId))
            {
                _packagesToDownload[prgId] = _packagesToDownload[prgId] + ";" + packageId;
                return;
            }

            _packagesToDownload.Add(prgId, packageId);
        }

        public bool IsUrlResolvedForThisPackage(string packageId)
        {
            // The id is lower-cased to match how ids are stored after a URL is set; only packages
            // that got a URL are reported.
            if (_packageForWhichUrlIsResolved.Contains(packageId.ToLower()))
            {
                return true;
            }

            return false;
        }

        public bool TryConnectingBentleyServer(NetworkCredential networkCredentials = null)
        {

            SetupModel.Engine.Log(LogLevel.Standard, "ConnectAndUpdateDownloadSource: Connecting to BentleyServer for download paths");

            XmlDocument doc = new XmlDocument();
            // Each requested prerequisite becomes a Component element under Components, the
            // document element's first child.
            doc.LoadXml("<PrerequisiteMappings><Components/></PrerequisiteMappings>");

            foreach (string prgId in _packagesToDownload.Keys)
            {
                // Empty keys stay in the map but are not sent to the service.
                if (!string.IsNullOrEmpty(prgId))
                {
                    XmlElement component = doc.CreateElement("Component");
                    component.SetAttribute("id", prgId);
                    doc.DocumentElement.FirstChild.AppendChild(component);
                }
            }

            using (PrerequisiteServiceClient client = new PrerequisiteServiceClient())
            {

                if (networkCredentials != null)
                {
                    string username = string.Empty;
                    string domain = string.Empty;
                    string usernamePart = string.Empty;
                    bool isReading = true;
                    bool isDomain = false;

                    foreach (char c in networkCredentials.UserName.ToArray())
                    {
                        if (c == '@')
                        {
                            username = usernamePart;
                            isReading = false;
                            isDomain = true;
                            continue;
                        }

                        if (c == '\\')
                        {
                            domain = usernamePart;
                            isReading = false;
                            isDomain = false;
                            continue;
                        }

                        if (isReading)
                        {
                            usernamePart += c;
                        }
                        else if (isDomain)
                        {
                            domain += c;
                        }
                        else
                        {
                            username += c;
                        }
                    }

                    // With no separator the user name is never set, so the whole string is used
                    // and the domain stays empty.
                    if (string.IsNullOrEmpty(username))
                    {
                        username = networkCredentials.UserName;
                    }

                    if (string.IsNullOrEmpty(domain))
                    {
                        SetupModel.Engine.Log(LogLevel.Standard, String.Format("Using proxy authentication: {0}", username));
                        // The credentials go on the process-wide default proxy, not on this
                        // client, so they also apply to later web requests.
                        WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(username, networkCredentials.Password);
                    }
                    else
                    {
                        SetupModel.Engine.Log(LogLevel.Standard, String.Format("Using proxy authentication: {0}@{1}", username, domain));
                        WebRequest.DefaultWebProxy.Credentials = new NetworkCredential(username, networkCredentials.Password, domain);
                    }
                }

                // Exceptions from this call are not caught here; ConnectAndUpdateDownloadSource
                // decides what they mean.
                XmlElement prerequistes = client.GetPrerequisiteMappings(doc.DocumentElement);

                client.Close();

                foreach (object component in prerequistes.GetElementsByTagName("Component"))
                {
                    XmlElement element = component as XmlElement;

                    if (element != null)
                    {
                        string prgId = element.GetAttribute("id");

                        string packageIds;

                        // Components returned for ids that were never requested are ignored.
                        if (!_packagesToDownload.TryGetValue(prgId, out packageIds))
                        {
                            continue;
                        }

                        XmlNodeList files = element.GetElementsByTagName("File");
                        // Only the first File element's DownloadURL is used for the component.
                        XmlElement file = files.Count > 0 ? files[0] as XmlElement : null;

                        if (file == null)
                        {
                            SetupModel.Engine.Log(LogLevel.Standard, string.Format("Cannot Resolve Bentley Resource for: {0}", packageIds));
                            continue;
                        }

                        // Trim and the empty check below drop blank pieces, so "A; ;B" yields only
                        // A and B.
                        string[] delimiedPackageIds = packageIds.Split(';');

                        foreach (string packageId in delimiedPackageIds)
                        {
                            string resolvedPackageId = packageId.Trim();

                            if (!string.IsNullOrEmpty(resolvedPackageId))
                            {
                                string url = file.GetAttribute("DownloadURL");
                                SetupModel.Engine.Log(LogLevel.Standard, String.Format("ConnectAndUpdateDownloadSource: {0}={1}", resolvedPackageId, file.GetAttribute("DownloadURL")));
                                // The package id serves as both the package and payload id; with
                                // no credentials, empty strings are passed for the user name and
                                // password.
                                SetupModel.Engine.SetDownloadSource(resolvedPackageId, resolvedPackageId, url, networkCredentials != null ? networkCredentials.UserName : string.Empty, networkCredentials != null ? networkCredentials.Password : string.Empty);
                                _packageForWhichUrlIsResolved.Add(resolvedPackageId.ToLower());
                            }
                        }
                    }
                }

                _isResolvedSources = true;

                return _isResolvedSources;
            }
        }

        internal bool ConnectAndUpdateDownloadSource()
        {
            // Once resolved, no further service calls are made.
            if (_isResolvedSources)
            {
                return true;
            }

            try
            {
                // The first attempt uses no proxy credentials.
                _isResolvedSources = TryConnectingBentleyServer();
            }
            catch (ProtocolException ex)
            {
                // A protocol failure is treated as a proxy authentication request. The value
                // returned after the event reflects any successful retry made by a handler during
                // the invocation.
                SetupModel.Engine.Log(LogLevel.Standard, String.Format("TryConnectingBentleyServer: ProtocolException {0}", ex.Message));
                OnConnectingFailedNeedProxyAuthentication();
                return _isResolvedSources;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and returns false without raising the event, so a
                // later call tries again.
                SetupModel.Engine.Log(LogLevel.Standard, String.Format("TryConnectingBentleyServer: NetworkException {0}", ex.GetType().ToString()));
                SetupModel.Engine.Log(LogLevel.Standard, String.Format("TryConnectingBentleyServer: NetworkException {0}", ex.Message));
                return false;
            }

            return _isResolvedSources;
        }

        private void OnConnectingFailedNeedProxyAuthentication()
        {
            // Does nothing when no handler is attached.
            OnResolveSourceFailedNeedProxyAuthentication?.Invoke(this, EventArgs.Empty);
        }
    }
}
