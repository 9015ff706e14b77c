using System;
using System.Collections.Generic;
using System.IdentityModel.Services;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Bentley.STS.Client.Helpers;

namespace Bentley.STS.Client.WPF.ViewModels
{
    /// <summary>What the sign-in control settings (its dependency properties) hand to its view model when it loads.</summary>
    public class SSOOptions
    {
        public string Root { get; set; }
        public string MetadataEndpoint { get; set; }
        public bool AutoDetectOrganization { get; set; }
        public string SigningInStatus { get; set; }
        public string SignInCompleteStatus { get; set; }
        public string ErrorConnectButton { get; set; }
        public string ErrorText { get; set; }
        public string ErrorTitle { get; set; }
        public string ProductId { get; set; }
        public string BrandingType { get; set; }
    }

    /// <summary>
    /// The browser sign-in (WS-Federation): sends the browser to the sign-in page of the STS the options name, and
    /// when a page holds the STS's token response (the posted "wresult"), reads the token and raises TokenReceived.
    /// </summary>
    public class SingleSignOnControlViewModel
    {
        public enum VisibleState { Browser, Status, Error }

        private static readonly Regex s_wresult = new Regex("name=\"wresult\"\\s+value=\"(?<token>[^\"]*)\"", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private SSOOptions m_options;

        public event EventHandler<AuthenticationEventArgs> TokenReceived;
        public event EventHandler<Exception> ErrorOccured;
        public event EventHandler<Visibility> BrowserVisibilityStateChanged;
        public event EventHandler<MessageEventArgs> LogMessage;
        public event Action<string> UrlEvent;

        public SingleSignOnControlViewModel()
        {
            SingledSignOnControlLoadedCommand = new Command(o => { m_options = o as SSOOptions ?? m_options; RestartLoginProcess(); });
            DocumentLoadCompleteCommand = new Command(o => Log("Document loaded"));
            WindowsFormHostControlLoaded = new Command(o => Log("Browser loaded"));
        }

        public ICommand SingledSignOnControlLoadedCommand { get; }
        public ICommand DocumentLoadCompleteCommand { get; }
        public ICommand WindowsFormHostControlLoaded { get; }

        public VisibleState State { get; private set; } = VisibleState.Status;

        public string StatusText { get; private set; }

        /// <summary>Starts the sign-in again from the STS's sign-in page.</summary>
        public void RestartLoginProcess()
        {
            try
            {
                if (m_options == null)
                    throw new InvalidOperationException("SSO helper is not initialized");
                WSFed_SSO.STSRoot = m_options.Root;
                WSFed_SSO.ProductId = m_options.ProductId;
                WSFed_SSO.BrandingType = m_options.BrandingType;
                WSFed_SSO.OrganizationDomainAutoDetect = m_options.AutoDetectOrganization;
                if (!string.IsNullOrWhiteSpace(m_options.MetadataEndpoint))
                {
                    var authority = System.IdentityModel.Tokens.ValidatingIssuerNameRegistry.GetIssuingAuthority(m_options.MetadataEndpoint);
                    WSFed_SSO.STSCertificates = authority.Thumbprints.Select(t => new ImsCertificate { Thumbprint = t, IssuerName = authority.Issuers.FirstOrDefault() ?? authority.Name }).ToList();
                }
                StatusText = m_options.SigningInStatus;
                UrlEvent?.Invoke(WSFed_SSO.GetWebLoginUrl(Log));
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        /// <summary>Reads the token out of a page that holds the STS's response; other pages are left to the browser.</summary>
        public void DetectTokenPresentString(string html)
        {
            Match match = html == null ? Match.Empty : s_wresult.Match(html);
            if (!match.Success)
                return;
            SetVisibility(VisibleState.Status);
            try
            {
                var token = WSFed_SSO.GetTokenFromXML(Log, match.Groups["token"].Value);
                if (token == null)
                    throw new Exception("Token not found in response");
                var principal = WSFed_SSO.GetSSOHelper().GetClaimsPrincipal(token, WSFed_SSO.Realm, System.IdentityModel.Selectors.AudienceUriMode.Always);
                StatusText = m_options?.SignInCompleteStatus;
                TokenReceived?.Invoke(this, new AuthenticationEventArgs(token, principal));
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        public void SetVisibility(VisibleState state)
        {
            State = state;
            BrowserVisibilityStateChanged?.Invoke(this, state == VisibleState.Browser ? Visibility.Visible : Visibility.Collapsed);
        }

        private void Fail(Exception e)
        {
            StatusText = m_options?.ErrorText;
            SetVisibility(VisibleState.Error);
            ErrorOccured?.Invoke(this, e);
        }

        private void Log(string message) => LogMessage?.Invoke(this, new MessageEventArgs(message));

        private sealed class Command : ICommand
        {
            private readonly Action<object> m_execute;
            public Command(Action<object> execute) { m_execute = execute; }
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) => true;
            public void Execute(object parameter) => m_execute(parameter);
        }
    }
}
