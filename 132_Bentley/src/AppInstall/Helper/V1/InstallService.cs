using System.Configuration;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;

namespace Bentley.AppInstall.Helper.V1
    {
    /// <summary>
    /// The install program's service: one session per client, which receives the progress of its
    /// installs on the IProgress callback.
    /// </summary>
    [ServiceContract (SessionMode = SessionMode.Required, CallbackContract = typeof (IProgress))]
    public interface IInstallSvc
        {
        [OperationContract]
        int Settings (AppInstallSettings settings);

        [OperationContract]
        int Install (string packageId);

        [OperationContract]
        bool Stop ();
        }

    /// <summary>
    /// Progress of an install, called back on the client.
    /// </summary>
    public interface IProgress
        {
        [OperationContract (IsOneWay = true)]
        void OnInitialize (InitializeArgs initializeArgs);

        [OperationContract (IsOneWay = true)]
        void OnBegin (BeginArgs beginArgs);

        [OperationContract (IsOneWay = true)]
        void OnProgress (ProgressArgs progressArgs);

        [OperationContract (IsOneWay = true)]
        void OnMessage (MessageArgs messageArgs);

        [OperationContract (IsOneWay = true)]
        void OnComplete (CompleteArgs completeArgs);

        [OperationContract (IsOneWay = true)]
        void OnError (ErrorArgs errorArgs);
        }

    /// <summary>
    /// The client of the install service.
    /// </summary>
    public class InstallSvcProxy : DuplexClientBase<IInstallSvc>
        {
        /// <summary>
        /// A client endpoint for the contract in the program's config (under Mono, which has no
        /// named-pipe WCF client, net.tcp on this machine) takes the given address's place.
        /// </summary>
        public InstallSvcProxy (InstanceContext callbackInstance, string address, Binding binding)
            : base (callbackInstance, Configured == null ? binding : new ChannelFactory<IInstallSvc> (Configured.Name).Endpoint.Binding,
                   new EndpointAddress (Configured == null ? address : Configured.Address.AbsoluteUri))
            {
            }

        static ChannelEndpointElement Configured => (ConfigurationManager.GetSection ("system.serviceModel/client") as ClientSection)?.Endpoints
            .Cast<ChannelEndpointElement> ().FirstOrDefault (e => e.Contract == typeof (IInstallSvc).FullName);

        public int AppInstallSettings (AppInstallSettings settings)
            {
            return Channel.Settings (settings);
            }

        public int ExecuteInstall (string packageId)
            {
            return Channel.Install (packageId);
            }

        public bool Stop ()
            {
            return m_stopped = Channel.Stop ();
            }

        bool m_stopped;

        /// <summary>
        /// The install program closes its service as soon as it has answered Stop (under Mono
        /// without waiting for this session's close, which then never gets its answer), so a
        /// stopped session is aborted rather than closed.
        /// </summary>
        public new void Close ()
            {
            if (m_stopped)
                Abort ();
            else
                base.Close ();
            }
        }

    [DataContract]
    public class AppInstallSettings
        {
        [DataMember]
        public int RegionCode { get; set; }
        [DataMember]
        public bool IsInternal { get; set; }
        [DataMember]
        public bool? Expect100Continue { get; set; }
        }

    public enum ErrorCode
        {
        Success = 0,
        PackageNotFound,
        InvalidInputArg,
        FileNotFound,
        CopyInstallPackageFailed,
        FailedToAccessSecureFile,
        FileHashValidationFailed,
        AppHostShutDown
        }

    public enum InitializeAction
        {
        PrereqsBegin,
        PrereqsComplete,
        ValidateBegin
        }

    public enum MessageLevel
        {
        Info,
        Error
        }

    [DataContract]
    public class InitializeArgs
        {
        public InitializeArgs (string packageId, InitializeAction action, int errorCode, string text)
            {
            PackageId = packageId;
            InitializeAction = action;
            ErrorCode = errorCode;
            Text = text;
            }
        [DataMember] public string PackageId { get; set; }
        [DataMember] public InitializeAction InitializeAction { get; set; }
        [DataMember] public int ErrorCode { get; set; }
        [DataMember] public string Text { get; set; }
        }

    [DataContract]
    public class BeginArgs
        {
        public BeginArgs (string packageId, string filePath, string commandParams)
            {
            PackageId = packageId;
            FilePath = filePath;
            CommandParams = commandParams;
            }
        [DataMember] public string PackageId { get; set; }
        [DataMember] public string FilePath { get; set; }
        [DataMember] public string CommandParams { get; set; }
        }

    [DataContract]
    public class ProgressArgs
        {
        public ProgressArgs (string packageId, uint progress, uint totalTicks)
            {
            PackageId = packageId;
            Progress = progress;
            TotalTicks = totalTicks;
            }
        [DataMember] public string PackageId { get; set; }
        [DataMember] public uint Progress { get; set; }
        [DataMember] public uint TotalTicks { get; set; }
        }

    [DataContract]
    public class MessageArgs
        {
        public MessageArgs (string packageId, MessageLevel level, int errorCode, string text)
            {
            PackageId = packageId;
            Level = level;
            ErrorCode = errorCode;
            Text = text;
            }
        [DataMember] public string PackageId { get; set; }
        [DataMember] public MessageLevel Level { get; set; }
        [DataMember] public int ErrorCode { get; set; }
        [DataMember] public string Text { get; set; }
        }

    [DataContract]
    public class CompleteArgs
        {
        public CompleteArgs (string packageId, int errorCode)
            {
            PackageId = packageId;
            ErrorCode = errorCode;
            }
        [DataMember] public string PackageId { get; set; }
        [DataMember] public int ErrorCode { get; set; }
        }

    [DataContract]
    public class ErrorArgs
        {
        public ErrorArgs (string packageId, int errorCode)
            {
            PackageId = packageId;
            ErrorCode = errorCode;
            }
        [DataMember] public string PackageId { get; set; }
        [DataMember] public int ErrorCode { get; set; }
        }
    }
