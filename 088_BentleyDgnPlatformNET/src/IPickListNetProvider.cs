using System;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
{
	/// <summary>
	/// This interface should be implemented to provide a PCF5/PCF0 pick list provider.  
    /// It will be registered for use in PCF5/PCF0 including ModelAsDgnLib, AECO element extraction, etc.
	/// </summary>
	public abstract partial class IPickListNetProvider : IDisposable
		{

        /// <summary>
        /// Name and label are fixed at construction and are never null-checked.
        /// </summary>
        private readonly string m_name;
        private readonly string m_displayLabel;

        /// <summary>
        /// Set through SetNativeProvider. This object does not create it.
        /// </summary>
        private unsafe Bentley.DgnPlatform.IPickListProvider*     m_nativeProvider;

		/// <summary>
		/// Checks if the settings at the PickListValueInfo which uses this provider is valid.
		/// </summary>
		/// <param name="settings">Settings of a specific PickListValueInfo.</param>
		[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
		public abstract bool IsValidSettings ( string settings);

		/// <summary>
		/// Gets standard values specified by the argument list.
		/// Used by QueryStandardValues() of PickListProvider in native side.
		/// </summary>
		/// <param name="dgnFile">DgnFile which the value is used.</param>
		/// <param name="ecProperty">The ecProperty to check.</param>
		/// <param name="primitiveType">PrimitiveType to check.</param>
		/// <returns>IList of strings represent values in picklist.</returns>
		public abstract System.Collections.Generic.IList<string> GetStandardValues (DgnFile dgnFile, Bentley.ECObjects.Schema.IECProperty ecProperty, Bentley.ECObjects.Schema.IECPrimitiveType primitiveType);

		/// <summary>
		/// Overwrites any pointer stored earlier.
		/// </summary>
		internal unsafe void SetNativeProvider (Bentley.DgnPlatform.IPickListProvider* nativeProvider)
			{
			m_nativeProvider = nativeProvider;
			}

        /// <summary>
        /// Construct a IPickListNetProvider.
        /// </summary>
        /// <param name="name">Provider name, should be unique.</param>
        /// <param name="displayLabel">User visible display string.</param>
        public IPickListNetProvider (string name, string displayLabel)
            {
            // Uniqueness of name is not checked here. Both values are stored as given, including
            // null.
            m_name = name;
            m_displayLabel = displayLabel;
            }

        /// <summary>
        /// Gets the provider name.
        /// </summary>
        public string Name
            {
            get
                {
                return m_name;
                }
            }

        /// <summary>
        /// Gets the provider display name.
        /// </summary>
        public string DisplayLabel
            {
            get
                {
                return m_displayLabel;
                }
            }

        /// <summary>
        /// Gets whether this provider is active.
        /// </summary>
		public virtual bool IsActive
			{
			[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
			get
                {
                // The default is always active. Override to report the provider as inactive.
                return true;
                }
			}

		#region IDisposable
		/// <summary>
		/// Uses Bentley.RefCountedPtr to track instances of this class.
		/// </summary>
		/// <param name="disposing">true if the instances is being disposed by a call to Dispose.</param>
		protected virtual void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            // Native cleanup runs only on the disposing path. A call with disposing false does
            // nothing here.
            if (disposing)
				Dispose__OfIPickListNetProvider ();
			}

		/// <summary>
		/// Public implmentation of the IDisposable interface.  Follows the standard pattern for non-sealed types.
		/// </summary>
		public void Dispose ()
			{
			Dispose (true);
			System.GC.SuppressFinalize (this);
			}
		#endregion


		}

    

}
