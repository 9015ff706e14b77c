/*
 * Pairs a level filter name, fixed at construction, with an optional name query that starts null
 * and can be set later.
 */
using Bentley.DgnPlatformNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
	internal class IsmLevelFilterDefinition
	{
		private string m_filterName;
		private string m_nameQuery;

		public IsmLevelFilterDefinition (string filterName)
		{
			m_filterName = filterName;
			m_nameQuery = null;
		}

		public string FilterName
		{
			get { return m_filterName; }
		}

		public string NameQuery
		{
			get { return m_nameQuery; }
			set { m_nameQuery = value; }
		}
	}
}
