/*
 * A value record naming a parent curve, a fraction interval [fraction0, fraction1] on it, and a
 * caller-defined long tag, all fixed at construction.
 */
namespace Bentley.GeometryNET
{
	public class PartialCurveDetail
	{
		private CurvePrimitive m_parentCurve;
		private double m_fraction0;
		private double m_fraction1;
		private long m_userData;
		public PartialCurveDetail(CurvePrimitive parentCurve, double fraction0, double fraction1, long userData)
		{
			m_parentCurve = parentCurve;
			m_fraction0 = fraction0;
			m_fraction1 = fraction1;
			m_userData = userData;
		}
		public CurvePrimitive ParentCurve
		{
			get
			{
				return m_parentCurve;
			}
		}
		public double Fraction0
		{
			get
			{
				return m_fraction0;
			}
		}
		public double Fraction1
		{
			get
			{
				return m_fraction1;
			}
		}
		public long UserData
		{
			get
			{
				return m_userData;
			}
		}
		public bool IsSingleFraction
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				// Exact equality with no tolerance, so 0.5 and 0.5000001 count as two different
				// fractions.
				return (m_fraction0 == m_fraction1 ? true : false);
			}
		}
		/// <summary>
		/// Maps a child fraction linearly into the parent's interval: 0 gives fraction0 and 1 gives
		/// fraction1. With fraction0 = 0.2 and fraction1 = 0.6, a child fraction of 0.5 gives 0.4 *
		/// 0.5 + 0.2 = 0.4.
		/// </summary>
		public double ChildFractionToParentFraction(double fraction)
		{
			double a = m_fraction0;
			return (m_fraction1 - a) * fraction + a;
		}
	}

}
