/*
 * Builds the address of the wrapped User Advocate page and exposes it as a bindable URI property.
 * The constructor runs Init, which reads the configured URL, appends language and user-id query
 * parameters, stores the result in URI and logs it. Disposal follows the standard pattern and only
 * marks the instance disposed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Connect.Client.Common;
using GalaSoft.MvvmLight.Ioc;
using System.Net.NetworkInformation;
using Bentley.Connect.Client.Framework;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;

namespace Bentley.Connect.Client.ViewModel
{
    public class UserAdvocateViewModel : GalaSoft.MvvmLight.ViewModelBase, IDisposable
    {
        private string m_uri = string.Empty;

        private bool _disposed = false;

        public UserAdvocateViewModel()
            : base()
        {
            this.Init();
        }

        private void Init()
        {
            this.URI = this.GetUserAdvocateUrl(); 

            LoggerManager.GetLogger().Debug("Navigating to wrapped User Advocate url = {0}", this.URI);
          
        }

        private string AddParameterToRequest(Uri uri, string param)
        {
            // Uri.Query keeps its leading "?" when a query exists, so an address with no query
            // gets "?lang=..." and the next pass, seeing "?lang=...", appends "&u=...".
            string delimiter = (uri.Query.Contains("?") == true) ? "&" : "?";
            string newQuery = string.Format("{0}{1}", uri.Query, delimiter + param);
            // GetLeftPart(UriPartial.Path) keeps scheme, host and path but drops query and
            // fragment, so the query is re-added here and any fragment is lost.
            return uri.GetLeftPart(UriPartial.Path) + newQuery;
        }

        private string GetUserAdvocateUrl()
        {
            string targetUrl = null;
            targetUrl = ApplicationSettings.GetSetting("UserAdvocateChannel.Url");
            // The application setting takes precedence, and URLManager is consulted only when that
            // setting is null.
            if (targetUrl == null)
            {
                targetUrl = URLManager.GetUrl("UserAdvocateChannel.Url");
            }
            LoggerManager.GetLogger().Debug("Configured User Advocate url = {0}", targetUrl);

            var parameters = new List<string>
            {
                string.Format("lang={0}", CultureInfo.CurrentCulture.ToString()),
                string.Format("u={0}", Manager.GetManager().UserManager.UserId)
            };

            // Each pass parses the string built so far, so lang always precedes u; a null or
            // relative targetUrl makes the Uri constructor throw.
            parameters.ForEach(s =>
            {
                targetUrl = AddParameterToRequest(new Uri(targetUrl), s);
            });
            return targetUrl;
        }

        public string URI
        {
            get
            {
                return m_uri;
            }
            set
            {
                m_uri = value;
                // Raising the change lets bound views reload whenever URI is reassigned.
                RaisePropertyChanged("URI");
            }
        }

        public  void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns repeated Dispose calls into no-ops.
            if (!_disposed)
            {
                if (disposing)
                {
                  
                }
                _disposed = true;        
            }
        }
        /// <summary>
        /// The finalizer passes false, and Dispose() suppresses it once explicit disposal has run.
        /// </summary>
        ~UserAdvocateViewModel()
        {
            Dispose(false);
        }

    }
}
