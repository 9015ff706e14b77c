using System;
using Bentley.FileLocations;

namespace Bentley.General
{
	///<summary>
	/// This should be an abstract class with no concrete public members of any kind 
	///(except constructor so we may derive from it) . 
	///Subsystems should use this mechanisim to 'discover' the services they need.
	///</summary>
	public abstract class Switchboard
	{
		#region Methods and properties for FileLocations
		// Switchboard mechanism for FileLocations per AppDomain

		static private IFileLocations s_fileLocations;

		/// <summary>
		/// Standard implementation of File Locations
		/// </summary>
		static public IFileLocations StandardFileLocations
		{
			// The default is created only if no provider was set first.
			get
			{
				if (s_fileLocations == null)
				{
					s_fileLocations = new DefaultFileLocations();
				}
				return s_fileLocations;
			}
		}

        /// <summary>
        /// Set IFileLocations for this AppDomain
        /// </summary>
        static public IFileLocations SetStandardFileLocations(IFileLocations newProvider, bool replaceDefault, bool replaceAny)

        {
            // A provider is stored if none exists yet, if the current one is the default and
            // replaceDefault is true, or whenever replaceAny is true. The provider actually in
            // effect is returned, which may not be newProvider. Storing null makes the getter fall
            // back to a new default.
            if (s_fileLocations == null || ((s_fileLocations is DefaultFileLocations) && replaceDefault) || replaceAny)
            {
                s_fileLocations = newProvider;
            }
            return s_fileLocations;

        }

        #endregion

        #region NameMapper
        private static ISingletonMap s_ISingletonMap;
        static public ISingletonMap SingletonMap
        {
            get
            {
                return s_ISingletonMap;
            }
        }
        /// <summary>
        /// Only one map may be recorded per AppDomain. Recording null leaves the slot empty, so a
        /// later call still succeeds.
        /// </summary>
        static public void RecordProcessSingletonMapInCurrentAppDomain(ISingletonMap singletonMap)
        {
            if (s_ISingletonMap!=null)
            {
                throw new System.InvalidOperationException("A per-process instance of ISingletonMap has already been recorded for this AppDomain.");
            }
            s_ISingletonMap = singletonMap;

        }

        #endregion
	}
}
