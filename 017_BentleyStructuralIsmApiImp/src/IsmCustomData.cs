using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_3_0;
using APIv4 = Bentley.Structural.Ism.Api_4_0;
using APIv5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{

	/// <summary>
	/// Enables setting and getting custom data for an element/instance.
	/// </summary>
	public class IsmCustomData
		: IIsmCustomData,
			APIv4.IIsmCustomData,
			APIv5.IIsmCustomData
	{
		private Guid m_applicationId;
		private string m_applicationName;
		private string m_dataId;
		private string m_dataName;
		private Dictionary<string, string> m_data;
		
		/// <summary>
		/// Initialize a new IsmCustomData instance with the specified application
		/// and data IDs.
		/// </summary>
		/// <param name="applicationId">The registered unique GUID of the
		///   application for which custom data is being created or retrieved.</param>
		/// <param name="dataId">The data ID assigned
		///   by the application for this custom data, or null to set
		///   DataId to an empty string.</param>
		public IsmCustomData (System.Guid applicationId, string dataId)
		{
			// Guid is a value type, so this check receives a boxed value that can never be null.
			IsmExceptionHelper.CheckForNullArgument (applicationId, "applicationId");
			m_applicationId = applicationId;
			// A null data ID is stored as an empty string, so DataId never returns null.
			m_dataId = (dataId != null) ? dataId : "";
			m_dataName = "";
			m_applicationName = "";
		}

		/// <summary>
		/// The application ID for this custom data, which
		///   is registered with Bentley. It cannot be changed once set.
		/// </summary>
		public System.Guid ApplicationId
		{
			get { return m_applicationId; }
		}

		/// <summary>
		/// The application name assigned by the application that
		///   created or is retrieving the custom data. This is not the
		///   name of the ApplicationId assigned by Bentley,
		///   rather it is a user-defined name.
		/// </summary>
		public string ApplicationName
		{
			get { return m_applicationName; }
			// A null assignment is stored as an empty string, so the getter never returns null.
			set { m_applicationName = (value != null) ? value : ""; }
		}

		/// <summary>
		/// The data ID for this custom data, which is assigned by the
		///   application when it was created.
		/// </summary>
		public string DataId
		{
			get { return m_dataId; }
		}

		/// <summary>
		/// The data name for this custom data, which is a
		///   user-defined name assigned by the application that created the
		///   custom data. This is not the name of the DataId,
		///   rather it is a more friendly name used by the application
		///   when displaying information to the user about the application's
		///   custom data. For example, an application may allow the user to
		///   select which of several custom data sets to work with. The
		///   names displayed to the user could be the DataName
		///   property for discrete custom data sets.
		/// </summary>
		public string DataName
		{
			get { return m_dataName; }
			// A null assignment is stored as an empty string, so the getter never returns null.
			set { m_dataName = (value != null) ? value : ""; }
		}

		/// <summary>
		/// Dictionary of the data, which is owned and managed by
		///   the application. When setting to null, the internal Data
		///   is set to null but the application name, ID, and DataName
		///   properties are not cleared.
		/// </summary>
		public IDictionary<string, string> Data
		{
			// Returns a new copy each time, so changes made to the returned dictionary are not
			// stored. Use RawData to edit the stored entries directly.
			get { return (m_data != null) ? new Dictionary<string, string> (m_data) : null; }
			set
			{
				if (value != null)
				{
					// The incoming dictionary is copied, so later changes by the caller do not
					// affect this instance. A null value clears only the data and leaves the IDs
					// and names alone.
					m_data = new Dictionary<string, string> (value);
				}
				else
				{
					m_data = null;
				}
			}
		}

        /// <summary>
        /// Direct, underlying access to the raw data.
        /// </summary>
        /// <remarks>
        /// A null result means that:
        /// * In a store, the property is set to null.
        /// * In CacheView(raw), the IIsmCustomData entry for this data is not in the store's array, "custom",
        ///   or does not have any entries in the dictionary, "data".
        /// </remarks>
        public Dictionary<string, string> RawData
        {
            // Returns the stored dictionary itself with no copy, so changes made through it are
            // stored directly, unlike Data.
            get
            {
                return m_data;
            }
            set
            {
                // Stores the caller's dictionary by reference with no copy, so the caller and this
                // instance share it from then on.
                m_data = value;
            }
        }

		#region IIsmCustomData Members

		/// <summary>
		/// The three interface versions each forward to the public members, so the null-to-empty
		/// rules and copying apply to every version alike.
		/// </summary>
		System.Guid IIsmCustomData.ApplicationId
		{
			get { return ApplicationId; }
		}

		string IIsmCustomData.ApplicationName
		{
			get { return ApplicationName; }
			set { ApplicationName = value; }
		}

		IDictionary<string, string> IIsmCustomData.Data
		{
			get { return Data; }
			set { Data = value; }
		}

		string IIsmCustomData.DataId
		{
			get { return DataId; }
		}

		string IIsmCustomData.DataName
		{
			get { return DataName; }
			set { DataName = value; }
		}

		#endregion

		#region IIsmCustomData Members (v4)

		System.Guid APIv4.IIsmCustomData.ApplicationId
		{
			get { return ApplicationId; }
		}

		string APIv4.IIsmCustomData.ApplicationName
		{
			get { return ApplicationName; }
			set { ApplicationName = value; }
		}

		IDictionary<string, string> APIv4.IIsmCustomData.Data
		{
			get { return Data; }
			set { Data = value; }
		}

		string APIv4.IIsmCustomData.DataId
		{
			get { return DataId; }
		}

		string APIv4.IIsmCustomData.DataName
		{
			get { return DataName; }
			set { DataName = value; }
		}

		#endregion

		#region IIsmCustomData Members (v5)

		Guid APIv5.IIsmCustomData.ApplicationId
		{
			get { return ApplicationId; }
		}

		string APIv5.IIsmCustomData.ApplicationName
		{
			get { return ApplicationName; }
			set { ApplicationName = value; }
		}

		System.Collections.Generic.IDictionary<string, string> APIv5.IIsmCustomData.Data
		{
			get { return Data; }
			set { Data = value; }
		}

		string APIv5.IIsmCustomData.DataId
		{
			get { return DataId; }
		}

		string APIv5.IIsmCustomData.DataName
		{
			get { return DataName; }
			set { DataName = value; }
		}

		#endregion
	}
}
