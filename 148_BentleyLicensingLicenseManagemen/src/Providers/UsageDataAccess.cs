using Dapper;
using Bentley.Licensing.Database;
using Bentley.Licensing.Common;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace Bentley.Licensing.LicenseManagement.Providers
{
    /// <summary>
    /// Carries the policy details tied to one usage: the stale foreign-key lookup columns, the
    /// PolicyUsageContext columns and any UAC overrides.
    /// </summary>
    public class PolicyInfoForUsage
    {
        //Additional columns for geting info regarding a stale foreign key constraint
        public long UltimateId;
        public int MasterId;
        public int RetryAttempts;
        //Columns from PolicyUsageContext (For determining UsageModeled)
        public string CountryIso;
        public Guid SecurableId; //This is known as the Entitlement Product ID
        public Guid PrincipalId; //This is the EC Organization
        public Guid PolicyId;
        //UAC Overrides - specifically for Termination Policies that override the global setting for the UAC on the application
        public Dictionary<string, string> AdditionalUlasInfo;
    }
    /// <summary>
    /// Usage record to post; the fields describe a single usage, identified by UsageId.
    /// </summary>
    public class UsagePostEvent
    {
        public Guid UsageId;
        public Guid ImsId;
        public int ProductId;
        public string FeatureString;
        public string ProductVersion;
        public Guid ProjectId;
        public string UsageType;
    }
    public class UsageDeferredEvent
    {
        public Guid UsageId;
        public int ProductId;
        public string FeatureString;
        /// <summary>
        /// Unlike UsagePostEvent, the version here is a Version object rather than a string.
        /// </summary>
        public Cloud.ThickClient.Version ProductVersion;
    }

    public class UsagePostEventArgs : EventArgs
    {
        public ReportPathType Type { get; internal set; }
        /// <summary>
        /// Typed as object, so handlers must cast it according to Type.
        /// </summary>
        public object Data { get; internal set; }

        public UsagePostEventArgs(ReportPathType type, object data)
        {
            Type = type;
            Data = data;
        }
    }
    public class UsagePostErrorEventArgs : EventArgs
    {
        public UsagePostingErrorCode Code { get; internal set; }
        public string Message { get; internal set; }
        public UsagePostEvent Data { get; internal set; }
        public Exception Exception { get; internal set; }

        /// <summary>
        /// Only the code is required; message, data and exception default to null, so handlers must
        /// null-check them before use.
        /// </summary>
        public UsagePostErrorEventArgs(UsagePostingErrorCode code, string message = null, UsagePostEvent data = null, Exception exception = null)
        {
            Code = code;
            Data = data;
            Message = message;
            Exception = exception;
        }
    }
    public class DeferredUsageEventArgs : EventArgs
    {
        public List<UsageDeferredEvent> ActiveUsages;

        /// <summary>
        /// Stores the caller's list without copying, so later changes to that list show through
        /// ActiveUsages.
        /// </summary>
        public DeferredUsageEventArgs(List<UsageDeferredEvent> activeUsages)
        {
            ActiveUsages = activeUsages;
        }
    }
}
