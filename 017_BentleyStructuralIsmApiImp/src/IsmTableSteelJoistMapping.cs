/*
 * Carries a table joist's identity (organization, revision, name and bearing) into
 * IsmTableSteelJoist.Initialize. It is built either from those four values, which leaves
 * ShadowTableJoist null, or from an existing joist, which is kept as the shadow whose name
 * Initialize copies when the entry is unsupported.
 */
namespace Bentley.Structural.Ism.ApiImp
{
	using System;


	public class IsmTableSteelJoistMapping
	{
		#region private fields - protected by accessors
		private String  m_joistName;
		private String  m_organization;
		private String  m_revision;
		private Api_5_0.IsmSteelJoistBearing m_bearing;
		private IsmTableSteelJoist m_shadowTableJoist;
		#endregion


		#region SJI Mapping Specifics

		public String Organization { get { return m_organization; } }
		public String Revision { get { return m_revision; } }
		public String JoistName { get { return m_joistName; } }
		public Api_5_0.IsmSteelJoistBearing Bearing { get { return m_bearing; } }

		public IsmTableSteelJoist ShadowTableJoist { get { return m_shadowTableJoist; } }

		public IsmTableSteelJoistMapping(String organization, String revision, string joistName, Api_5_0.IsmSteelJoistBearing bearing)
		{
			m_organization = organization;
			m_revision = revision;
			m_joistName = joistName;
			m_bearing = bearing;
		}

		public IsmTableSteelJoistMapping(IsmTableSteelJoist shadowTableJoist)
		{
			m_organization = shadowTableJoist.Organization;
			m_revision = shadowTableJoist.Revision;
			m_joistName = shadowTableJoist.JoistName;
			// A joist with no stored bearing maps to UNKNOWN, because this field cannot hold null.
			m_bearing = shadowTableJoist.Bearing ?? Api_5_0.IsmSteelJoistBearing.UNKNOWN;
			m_shadowTableJoist = shadowTableJoist;
		}
		#endregion
	}
}
