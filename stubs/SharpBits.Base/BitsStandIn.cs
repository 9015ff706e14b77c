// Stands in for SharpBits.Base, the wrapper of the Windows Background Intelligent Transfer Service
// (BITS), which is a Windows service. Compiled into Bentley.Update.Client beside the part's own
// SharpBits files. Jobs live in this process: a resumed job downloads its files one after another
// over HTTP into temporary files, which Complete moves to their local names (as BITS does).
// Called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SharpBits.Base
{
    public enum JobOwner { CurrentUser, AllUsers }

    public enum JobType { Download, Upload, UploadReply }

    public enum JobPriority { ForeGround, High, Normal, Low }

    public enum JobState { Queued, Connecting, Transferring, Suspended, Error, TransientError, Transferred, Acknowledged, Cancelled }

    [Flags]
    public enum NotificationFlags { JobTransferred = 1, JobErrorOccured = 2, NotificationDisabled = 4, JobModified = 8 }

    public enum ProxyUsage { Preconfig, NoProxy, Override, AutoDetect, OverrideList = Override }

    public enum AuthenticationScheme { Basic = 1, Digest, Ntlm, Negotiate, Passport }

    public enum AuthenticationTarget { Server = 1, Proxy }

    internal enum BG_JOB_PROXY_USAGE { BG_JOB_PROXY_USAGE_PRECONFIG, BG_JOB_PROXY_USAGE_NO_PROXY, BG_JOB_PROXY_USAGE_OVERRIDE, BG_JOB_PROXY_USAGE_AUTODETECT }

    internal struct FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    }

    internal struct BG_FILE_PROGRESS
    {
        public ulong BytesTotal;
        public ulong BytesTransferred;
        public int Completed;
    }

    internal struct BG_JOB_PROGRESS
    {
        public ulong BytesTotal;
        public ulong BytesTransferred;
        public uint FilesTotal;
        public uint FilesTransferred;
    }

    internal struct BG_JOB_TIMES
    {
        public FILETIME CreationTime;
        public FILETIME ModificationTime;
        public FILETIME TransferCompletionTime;
    }

    /// <summary>The job interface that ProxySettings reads and writes the proxy through.</summary>
    internal interface IBackgroundCopyJob
    {
        void GetProxySettings(out BG_JOB_PROXY_USAGE proxyUsage, out string proxyList, out string proxyBypassList);
        void SetProxySettings(BG_JOB_PROXY_USAGE proxyUsage, string proxyList, string proxyBypassList);
    }

    /// <summary>Account lookups of the part's SharpBits Utils (Windows only).</summary>
    internal static class UnsafeNativeMethods
    {
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool ConvertStringSidToSidW(string stringSID, ref IntPtr SID);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool LookupAccountSidW(string systemName, IntPtr SID, StringBuilder name, ref long cbName, StringBuilder domainName, ref long cbDomainName, ref int psUse);
    }

    public class BitsCredentials
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public AuthenticationScheme AuthenticationScheme { get; set; }
        public AuthenticationTarget AuthenticationTarget { get; set; }
    }

    public class BitsFile
    {
        internal BG_FILE_PROGRESS progress;

        internal BitsFile(string remoteName, string localName)
        {
            RemoteName = remoteName;
            LocalName = localName;
            progress.BytesTotal = UInt64.MaxValue;
        }

        public string RemoteName { get; private set; }
        public string LocalName { get; private set; }

        /// <summary>Where the transfer is written until the job is completed.</summary>
        internal string TemporaryName
        {
            get { return LocalName + ".bitstmp"; }
        }

        public FileProgress Progress
        {
            get { return new FileProgress(progress); }
        }
    }

    public class BitsFiles : List<BitsFile>
    {
    }

    public class BitsError
    {
        internal BitsError(int errorCode, string description, BitsFile file)
        {
            ErrorCode = errorCode;
            Description = description;
            File = file;
        }

        public int ErrorCode { get; private set; }
        public string Description { get; private set; }
        public BitsFile File { get; private set; }
    }

    public class JobNotificationEventArgs : EventArgs
    {
        internal JobNotificationEventArgs(BitsJob job)
        {
            Job = job;
        }

        public BitsJob Job { get; private set; }
    }

    public class JobErrorNotificationEventArgs : JobNotificationEventArgs
    {
        internal JobErrorNotificationEventArgs(BitsJob job, BitsError error) : base(job)
        {
            Error = error;
        }

        public BitsError Error { get; private set; }
    }

    public class BitsInterfaceNotificationEventArgs : EventArgs
    {
        internal BitsInterfaceNotificationEventArgs(BitsJob job, Exception exception)
        {
            Job = job;
            HResult = exception.HResult;
            Message = exception.Message;
            Description = exception.GetType().Name;
        }

        public BitsJob Job { get; private set; }
        public int HResult { get; private set; }
        public string Message { get; private set; }
        public string Description { get; private set; }
    }

    public class BitsJobs : Dictionary<Guid, BitsJob>
    {
    }

    /// <summary>
    /// The transfer service's jobs, as this process sees them.
    /// </summary>
    public class BitsManager
    {
        /// <summary>The jobs of the service, shared by every manager of the process.</summary>
        private static readonly List<BitsJob> s_serviceJobs = new List<BitsJob>();

        public BitsManager()
        {
            Jobs = new BitsJobs();
        }

        public event EventHandler<BitsInterfaceNotificationEventArgs> OnInterfaceError;

        public BitsJobs Jobs { get; private set; }

        public BitsJobs EnumJobs(JobOwner jobOwner)
        {
            lock (s_serviceJobs)
            {
                Jobs.Clear();
                foreach (BitsJob job in s_serviceJobs)
                    Jobs[job.JobId] = job;
            }
            return Jobs;
        }

        public BitsJob CreateJob(string displayName, JobType jobType)
        {
            BitsJob job = new BitsJob(this, displayName);
            lock (s_serviceJobs)
                s_serviceJobs.Add(job);
            Jobs[job.JobId] = job;
            return job;
        }

        /// <summary>The text of an error code of a transfer.</summary>
        public string GetErrorDescription(int errorCode)
        {
            return new System.ComponentModel.Win32Exception(errorCode).Message;
        }

        internal static void Remove(BitsJob job)
        {
            lock (s_serviceJobs)
                s_serviceJobs.Remove(job);
        }

        internal void InterfaceError(BitsJob job, Exception exception)
        {
            if (OnInterfaceError != null)
                OnInterfaceError(this, new BitsInterfaceNotificationEventArgs(job, exception));
        }
    }

    /// <summary>
    /// A download job: its files transfer over HTTP on a worker task once the job is resumed.
    /// </summary>
    public class BitsJob : IBackgroundCopyJob
    {
        private readonly BitsManager m_manager;
        private readonly object m_lock = new object();
        private BG_JOB_PROXY_USAGE m_proxyUsage;
        private string m_proxyList;
        private string m_proxyBypassList;
        private NetworkCredential m_credentials;
        private CancellationTokenSource m_transfer;

        internal BitsJob(BitsManager manager, string displayName)
        {
            m_manager = manager;
            JobId = Guid.NewGuid();
            DisplayName = displayName;
            State = JobState.Suspended;
            Priority = JobPriority.Normal;
            Files = new BitsFiles();
        }

        public event EventHandler<JobNotificationEventArgs> OnJobTransferred;
        public event EventHandler<JobErrorNotificationEventArgs> OnJobError;
        public event EventHandler<JobNotificationEventArgs> OnJobModified;

        public Guid JobId { get; private set; }
        public string DisplayName { get; set; }
        public JobState State { get; private set; }
        public JobPriority Priority { get; set; }
        public NotificationFlags NotificationFlags { get; set; }
        public BitsFiles Files { get; private set; }
        public BitsError Error { get; private set; }

        public ProxySettings ProxySettings
        {
            get { return new ProxySettings(this); }
        }

        void IBackgroundCopyJob.GetProxySettings(out BG_JOB_PROXY_USAGE proxyUsage, out string proxyList, out string proxyBypassList)
        {
            proxyUsage = m_proxyUsage;
            proxyList = m_proxyList;
            proxyBypassList = m_proxyBypassList;
        }

        void IBackgroundCopyJob.SetProxySettings(BG_JOB_PROXY_USAGE proxyUsage, string proxyList, string proxyBypassList)
        {
            m_proxyUsage = proxyUsage;
            m_proxyList = proxyList;
            m_proxyBypassList = proxyBypassList;
        }

        public void AddFile(string remoteName, string localName)
        {
            lock (m_lock)
                Files.Add(new BitsFile(remoteName, localName));
        }

        public void AddCredentials(BitsCredentials credentials)
        {
            m_credentials = new NetworkCredential(credentials.UserName, credentials.Password);
        }

        /// <summary>The file list is kept up to date by the transfer itself.</summary>
        public void EnumFiles()
        {
        }

        public void TakeOwnership()
        {
        }

        /// <summary>Starts (or goes on with) the transfer of the files not yet transferred.</summary>
        public void Resume()
        {
            lock (m_lock)
            {
                if (State == JobState.Transferring || State == JobState.Transferred || State == JobState.Acknowledged || State == JobState.Cancelled)
                    return;
                State = JobState.Transferring;
                m_transfer = new CancellationTokenSource();
                CancellationToken token = m_transfer.Token;
                Task.Run(() => Transfer(token));
            }
        }

        public void Suspend()
        {
            lock (m_lock)
            {
                if (m_transfer != null)
                    m_transfer.Cancel();
                if (State == JobState.Transferring || State == JobState.Queued)
                    State = JobState.Suspended;
            }
        }

        /// <summary>Stops the job and drops what it transferred.</summary>
        public void Cancel()
        {
            lock (m_lock)
            {
                if (m_transfer != null)
                    m_transfer.Cancel();
                State = JobState.Cancelled;
                foreach (BitsFile file in Files)
                    TryDelete(file.TemporaryName);
            }
            BitsManager.Remove(this);
        }

        /// <summary>Hands the transferred files over under their local names and ends the job.</summary>
        public void Complete()
        {
            lock (m_lock)
            {
                if (State != JobState.Transferred)
                    return;
                foreach (BitsFile file in Files)
                {
                    TryDelete(file.LocalName);
                    File.Move(file.TemporaryName, file.LocalName);
                }
                State = JobState.Acknowledged;
            }
            BitsManager.Remove(this);
        }

        private static void TryDelete(string path)
        {
            try { File.Delete(path); } catch (Exception) { }
        }

        private IWebProxy GetProxy()
        {
            switch (m_proxyUsage)
            {
                case BG_JOB_PROXY_USAGE.BG_JOB_PROXY_USAGE_NO_PROXY:
                    return null;
                case BG_JOB_PROXY_USAGE.BG_JOB_PROXY_USAGE_OVERRIDE:
                    return new WebProxy(m_proxyList.Split(' ', ';')[0], true, (m_proxyBypassList ?? "").Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries));
                default:
                    return WebRequest.DefaultWebProxy;
            }
        }

        private void Transfer(CancellationToken token)
        {
            BitsFile current = null;
            try
            {
                foreach (BitsFile file in Files.ToList())
                {
                    if (file.progress.Completed != 0)
                        continue;
                    current = file;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(file.RemoteName);
                    request.Proxy = GetProxy();
                    if (m_credentials != null)
                        request.Credentials = m_credentials;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (Stream body = response.GetResponseStream())
                    using (FileStream output = new FileStream(file.TemporaryName, FileMode.Create, FileAccess.Write))
                    {
                        file.progress.BytesTotal = response.ContentLength >= 0 ? (ulong)response.ContentLength : UInt64.MaxValue;
                        file.progress.BytesTransferred = 0;
                        byte[] buffer = new byte[65536];
                        int read;
                        while ((read = body.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            if (token.IsCancellationRequested)
                                return;
                            output.Write(buffer, 0, read);
                            file.progress.BytesTransferred += (ulong)read;
                            Raise(NotificationFlags.JobModified, OnJobModified);
                        }
                    }
                    file.progress.BytesTotal = file.progress.BytesTransferred;
                    file.progress.Completed = 1;
                }
                lock (m_lock)
                {
                    if (token.IsCancellationRequested)
                        return;
                    State = JobState.Transferred;
                }
                Raise(NotificationFlags.JobModified, OnJobModified);
                Raise(NotificationFlags.JobTransferred, OnJobTransferred);
            }
            catch (Exception ex)
            {
                WebException webException = ex as WebException;
                HttpWebResponse failed = webException != null ? webException.Response as HttpWebResponse : null;
                lock (m_lock)
                {
                    if (token.IsCancellationRequested)
                        return;
                    State = JobState.Error;
                    Error = new BitsError(failed != null ? (int)failed.StatusCode : ex.HResult, ex.Message, current);
                }
                if ((NotificationFlags & NotificationFlags.JobErrorOccured) != 0 && OnJobError != null)
                    OnJobError(this, new JobErrorNotificationEventArgs(this, Error));
                else
                    m_manager.InterfaceError(this, ex);
            }
        }

        private void Raise(NotificationFlags flag, EventHandler<JobNotificationEventArgs> handler)
        {
            if ((NotificationFlags & flag) != 0 && handler != null)
                handler(this, new JobNotificationEventArgs(this));
        }
    }
}
