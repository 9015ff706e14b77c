using System;
using Bentley.Internal.MicroStation.Elements;

namespace Bentley.DesignLinks
    {
	// LinkTargetSpec /////////////////////////////////////////////////////////////////////////
	// Used by GetTargetSpec() and SetTargetSpec()
	// to impose a multi-platform consistent organization of target-naming data.
	internal class LinkTargetSpec : ILinkTargetSpec
		{
		// Private data
		String m_ancestryKey;
		String m_targetType;
		String m_targetName;
		String m_targetLocation;

		// Constructors
		public LinkTargetSpec (string ancestryKey, string targetType, string targetName, string targetLocation)
			{
			m_ancestryKey = ancestryKey;
			m_targetType = targetType;
			m_targetName = targetName;
			m_targetLocation = targetLocation;
			}

		// ILinkTargetSpec methods
		public virtual string GetAncestryKey ()
			{
			return m_ancestryKey;
			}
		public virtual string GetTypeString ()
			{
			return m_targetType;
			}
		public virtual string GetNameString ()
			{
			return m_targetName;
			}
		public virtual string GetLocationString ()
			{
			return m_targetLocation;
			}
		}
	} // End namespace DesignLinks
