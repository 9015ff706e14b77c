using System;
using System.Collections.Generic;
using System.Security;
using Bentley.SelectServer.ManagedClient;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

/// <summary>
/// Class that will be used to return the Batch License Information
/// </summary>
public class BatchLicenseInfo
{
    private int m_id;
    private string m_features;
    private string m_version;
    /// <summary>
    /// Declared as the base Enum type, so any enum value can be stored and callers must cast to the
    /// expected type.
    /// </summary>
    private Enum m_licenseType;
    private LicenseRunStatus m_status;
    private Guid m_usageId;


    /// <summary>
    /// Used to get id for the license
    /// </summary>
    public int Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    /// <summary>
    /// Used to get the features enabled for the License
    /// </summary>
    public string Features
    {
        get { return m_features; }
        set { m_features = value; }
    }

    /// <summary>
    /// Used to get the version of the license returned
    /// </summary>
    public string Version
    {
        get { return m_version; }
        set { m_version = value; }
    }

    /// <summary>
    /// Used to get the type of license returned
    /// </summary>
    public Enum licenseType
    {
        get { return m_licenseType; }
        set { m_licenseType = value; }
    }

    /// <summary>
    /// Used to get the status of license returned
    /// </summary>
    public LicenseRunStatus status
    {
        get { return m_status; }
        set { m_status = value; }
    }

    /// <summary>
    /// Used to get the usage id of license returned
    /// </summary>
    public Guid usageId
    {
        get { return m_usageId; }
        set { m_usageId = value; }
    }

    /// <summary>
    /// Constructors of the License Info
    /// </summary>
    public BatchLicenseInfo(int id, string features, string version)
    {
        // Only features is checked; a null version is accepted and stored as given.
        if (features == null)
            throw (new LicenseClientException(StatusInt.CLIENT_BADARG));

        m_id = id;
        m_features = features;
        m_version = version;
    }

    /// <summary>
    /// Leaves Features null and Version empty, so code reading Features must handle null, which the
    /// other constructor rejects.
    /// </summary>
    public BatchLicenseInfo()
    {
        m_id = 0;

        string tempVersion = string.Empty;

        m_version = tempVersion;
        m_features = null;
    }
}

namespace Bentley.SelectServer.ManagedClient
{
	/// <summary>
	/// Holds a list of BatchLicenseInfo
	/// </summary>
	public partial class BatchLicenseList : IDisposable
	{

		/// <summary> 
		/// Returns the marshalled list used for returning the values
		/// </summary>
		/// <returns> A BatchLicenseInfoList pointer</returns>
		internal unsafe BatchLicenseInfoList* GetBatchLicenseListP()
		{
			// The two pointers are separate: this returns m_ListReturnP, while
			// GetBatchLicenseReturnListP returns m_ListP.
			return this.m_ListReturnP;
		}

		/// <summary>
		/// Returns the marshalled list
		/// </summary>
		internal unsafe BatchLicenseInfoList* GetBatchLicenseReturnListP()
		{
			return this.m_ListP;
		}

		/// <summary>
		/// Returns the size of the marshalled list
		/// </summary>
		internal unsafe uint GetBatchStartListSize()
		{
			// The size comes from native code reading m_ListP, so it can differ from the count of
			// the managed BatchLicenseInfoList.
			return NativeCalls.LicenseClient_GetBatchStartListSize(this.m_ListP);
		}

		/// <summary>
		/// Used to return the List of Batch License Information
		/// </summary>
		public List<BatchLicenseInfo> BatchLicenseInfoList
		{
			get { return this.m_List; }
			private set { this.m_List = value; }
		}

		private bool m_isDisposed = false;

		/// <summary>
		/// Lets the runtime deliver corrupted-state exceptions raised by native code during release
		/// to this method instead of tearing down the process without running it.
		/// </summary>
		[HandleProcessCorruptedStateExceptions()]
		protected virtual void Dispose(
			[MarshalAs(UnmanagedType.U1)]
					bool disposing)
		{
			// disposing is true only from Dispose(); false means the call came from finalization,
			// where other managed objects may already be collected.
			if (disposing)
			{
				Dispose__1_0();
			}
			else
			{
				Dispose_0_1();
			}
		}

		/// <summary>
		/// Dispose pattern - for the class
		/// </summary>
		public void Dispose()
		{
			// SuppressFinalize runs only after Dispose(true) returns, so if release throws, the
			// finalizer is still left to run.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// A List of Licenses
		/// </summary>
		private List<BatchLicenseInfo> m_List;

		/// <summary> 
		/// marshalled version of the BatchLicenseInfo list. Used in PInvoke
		/// </summary>
		[SecurityCritical]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2151:FieldsWithCriticalTypesShouldBeCriticalFxCopRule")]
		internal unsafe BatchLicenseInfoList* m_ListP;

		/// <summary> 
		/// marshalled version of the BatchLicenseInfo list for returning the values
		/// </summary>
		internal unsafe BatchLicenseInfoList* m_ListReturnP;

	}
}
