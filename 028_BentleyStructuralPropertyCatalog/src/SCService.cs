using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Net.Sockets;
using System.Security.Principal;
using System.Security.Permissions;
using System.Security.AccessControl;

namespace Bentley.Structural.PropertyCatalog.Server
{
    /// <summary>
    /// Summary description for SCService.
    /// </summary>
    public class SCService : System.ServiceProcess.ServiceBase
    {
        private System.ServiceModel.ServiceHost host;
        private System.ServiceModel.ServiceHost AdminHost;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public SCService()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

       protected override void OnStart(string[] args)
        {
            if (host != null)
            {
                host.Close();
            }

            if (AdminHost != null)
            {
                AdminHost.Close();
            }

           host = new ServiceHost(typeof(Bentley.Structural.PropertyCatalog.ServerData.SpcServerContract));
            NetNamedPipeBinding netPipeBinding = new NetNamedPipeBinding();
            netPipeBinding.SendTimeout = TimeSpan.FromMinutes(10);
            netPipeBinding.ReceiveTimeout = TimeSpan.FromMinutes(10);
            netPipeBinding.Security.Mode = NetNamedPipeSecurityMode.None;

            // Add a mex endpoint so that svcutil can generate a proxy for this service
            ServiceMetadataBehavior smb = host.Description.Behaviors.Find<ServiceMetadataBehavior>();
            if (smb == null)
            {
                smb = new ServiceMetadataBehavior();
                SetPolicy15(smb);
                host.Description.Behaviors.Add(smb);
            }
            host.AddServiceEndpoint(typeof(IMetadataExchange),
                                   MetadataExchangeBindings.CreateMexNamedPipeBinding(),
                                   "net.pipe://localhost/ScoreServer/Mex");

            host.AddServiceEndpoint(typeof(ServerData.ISpcServerContract), netPipeBinding, "net.pipe://localhost/ScoreServer");
            
            host.Open();

            AdminHost = new ServiceHost(typeof(Bentley.Structural.PropertyCatalog.ServerData.SpcAdminContract));
            NetNamedPipeBinding netPipeBinding2 = new NetNamedPipeBinding();
            netPipeBinding2.SendTimeout = TimeSpan.FromMinutes(10);
            netPipeBinding2.ReceiveTimeout = TimeSpan.FromMinutes(10);
            netPipeBinding2.Security.Mode = NetNamedPipeSecurityMode.None;

            // Add a mex endpoint so that svcutil can generate a proxy for this service
            ServiceMetadataBehavior smb2 = AdminHost.Description.Behaviors.Find<ServiceMetadataBehavior>();
            if (smb2 == null)
            {
                smb2 = new ServiceMetadataBehavior();
                SetPolicy15(smb2);
                AdminHost.Description.Behaviors.Add(smb2);
            }
            AdminHost.AddServiceEndpoint(typeof(IMetadataExchange),
                                   MetadataExchangeBindings.CreateMexNamedPipeBinding(),
                                   "net.pipe://localhost/ScoreServer/AdminMex");

            AdminHost.AddServiceEndpoint(typeof(ServerData.ISpcAdminContract), netPipeBinding2, "net.pipe://localhost/ScoreServerAdmin");

            AdminHost.Open();
        }
 
        // Mono's MetadataExporter has no PolicyVersion, and a method that names it does not compile
        // there: it stands alone so that OnStart runs where App.config already gives the behaviour.
        private static void SetPolicy15(ServiceMetadataBehavior smb)
        {
            smb.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;
        }

        protected override void OnStop()
        {
            if (host != null)
            {
                host.Close();
                host = null;
            }
            if (AdminHost != null)
            {
                AdminHost.Close();
                AdminHost = null;
            }
        }
 
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // SCService
            // 
            components = new System.ComponentModel.Container();
            this.ServiceName = "Bentley Structural Database Service";
        }
        #endregion
    }
}
