/*
 * Holds one equivalence record that links a bar size key to another bar size key, together with
 * that equivalent's description, unit standard and material type. It is either built from a typed
 * dataset row or left at its defaults. Like BarSize, it exposes read-only public properties, and
 * setters can be reached only through IBarSizeEqvCreateModify.
 */
namespace welvaLix.PC.Common.BarSize
{

	public class BarSizeEqv : IBarSizeEqvCreateModify
	{

		private int m_BarSzKey;
		private int m_EqvBarSzKey;
		private string m_EqvBarSzDesc;
		private string m_EqvStdUnitID;
		private string m_EqvMatTypeID;

		/// <summary>
		/// Keys of -1 and empty strings mark a record that was not loaded from a row.
		/// </summary>
		public BarSizeEqv()
		{
			m_BarSzKey = -1;
			m_EqvBarSzKey = -1;
			m_EqvBarSzDesc = "";
			m_EqvStdUnitID = "";
			m_EqvMatTypeID = "";
		}

		/// <summary>
		/// Copies the row's five columns. BarSizeEqvCollection calls this once for each child row
		/// of a bar size.
		/// </summary>
		public BarSizeEqv(Barsize.DAL.BarSizeDataSet.tasEnvBarSzEqvRow data) : this()
		{
			m_BarSzKey = data.BarSzKey;
			m_EqvBarSzKey = data.EqvBarSzKey;
			m_EqvBarSzDesc = data.EqvBarSzDesc;
			m_EqvStdUnitID = data.EqvStdUnitID;
			m_EqvMatTypeID = data.EqvMatTypeID;
		}

		public int BarSzKey
		{
			get
			{
				return m_BarSzKey;
			}
		}

		int IBarSizeEqvCreateModify.BarSzKey
		{
			get
			{
				return BarSzKey;
			}
			set
			{
				m_BarSzKey = value;
			}
		}

		public int EqvBarSzKey
		{
			get
			{
				return m_EqvBarSzKey;
			}
		}

		int IBarSizeEqvCreateModify.EqvBarSzKey
		{
			get
			{
				return EqvBarSzKey;
			}
			set
			{
				m_EqvBarSzKey = value;
			}
		}

		public string EqvBarSzDesc
		{
			get
			{
				return m_EqvBarSzDesc;
			}
		}

		string IBarSizeEqvCreateModify.EqvBarSzDesc
		{
			get
			{
				return EqvBarSzDesc;
			}
			set
			{
				m_EqvBarSzDesc = value;
			}
		}

		public string EqvStdUnitID
		{
			get
			{
				return m_EqvStdUnitID;
			}
		}
		string IBarSizeEqvCreateModify.EqvStdUnitID
		{
			get
			{
				return EqvStdUnitID;
			}
			set
			{
				m_EqvStdUnitID = value;
			}
		}

		public string EqvMatTypeID
		{
			get
			{
				return m_EqvMatTypeID;
			}
		}

		string IBarSizeEqvCreateModify.EqvMatTypeID
		{
			get
			{
				return EqvMatTypeID;
			}
			set
			{
				m_EqvMatTypeID = value;
			}
		}

		bool IBarSizeEqvCreateModify.Save()
		{
			Microsoft.VisualBasic.Interaction.MsgBox("This function has not yet been implemented", Microsoft.VisualBasic.MsgBoxStyle.OkOnly);
			return false;
		}

	}

}
