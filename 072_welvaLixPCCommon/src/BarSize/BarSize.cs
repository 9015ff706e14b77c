/*
 * Holds one reinforcing bar size record: its identifier, description, material type, unit
 * standard, building code key, actual and nominal diameters, weight, and two child collections of
 * equivalents and hook lengths. An instance can be filled from a typed data row (as BarSizeDB
 * does), from explicit values, or by parsing tag/value strings or XML attributes. The public
 * properties are read-only, and every setter sits on the explicit IBarSizeCreateModify
 * implementation, so a caller must cast to that interface to change a field. AddHookLength stamps
 * each new hook entry with the bar's current key, building code and unit, so set those before
 * adding hooks.
 */
namespace welvaLix.PC.Common.BarSize
{

	public class BarSize : IBarSizeCreateModify
	{

		private int m_BarSzKey;
		private string m_BarSzID;
		private string m_BarSzDesc;
		private string m_MatTypeID;
		private string m_StdUnitID;
		private int m_BldgCodeKey;
		private double m_ActDia;
		private double m_NomDia;
		private double m_Wgt;
		private Collections.BarSizeEqvCollection m_EqvData;

		private Collections.HookLengthCollection m_HookLgthData;

		/// <summary>
		/// Defaults mark a bar not yet loaded: keys are -1, strings are empty, numbers are zero,
		/// and both child collections stay null until a row-based constructor or AddHookLength
		/// creates them.
		/// </summary>
		public BarSize()
		{
			m_BarSzKey = -1;
			m_BarSzID = "";
			m_BarSzDesc = "";
			m_MatTypeID = "";
			m_StdUnitID = "";
			m_BldgCodeKey = -1;
			m_ActDia = 0;
			m_NomDia = 0;
			m_Wgt = 0;
			m_EqvData = null;
			m_HookLgthData = null;
		}


		/// <summary>
		/// The child collections are built from rows reached through the named data relations. The
		/// equivalent and hook-length tables of the same dataset must therefore be filled before
		/// this runs, or no child rows are found.
		/// </summary>
		public BarSize(Barsize.DAL.BarSizeDataSet.tasEnvBarSzRow data) : this()
		{
			m_BarSzKey = data.BarSzKey;
			m_BarSzID = data.BarSzID;
			m_BarSzDesc = data.BarSzDesc;
			m_MatTypeID = data.MatTypeID;
			m_StdUnitID = data.StdUnitID;
			m_BldgCodeKey = data.BldgCodeKey;
			m_ActDia = data.ActDia;
			m_NomDia = data.NomDia;
			m_Wgt = data.Wgt;
			m_EqvData = new Collections.BarSizeEqvCollection((System.Data.DataRow[])(data.GetChildRows("tasEnvBarSz_tasEnvBarSzEqv")));
			m_HookLgthData = new Collections.HookLengthCollection((System.Data.DataRow[])(data.GetChildRows("tasEnvBarSz_tasEnvHookLgth")));

		}

		/// <summary>
		/// Unlike the default constructor, this one starts with empty, non-null child collections,
		/// so items can be added to them at once.
		/// </summary>
		public BarSize(int BarSzKey, string BarSzID, string BarSzDesc, string MatTypeID, string StdUnitID, int BldgCodeKey, double ActDia, double NomDia, double Wgt) : this()
		{
			m_BarSzKey = BarSzKey;
			m_BarSzID = BarSzID;
			m_BarSzDesc = BarSzDesc;
			m_MatTypeID = MatTypeID;
			m_StdUnitID = StdUnitID;
			m_BldgCodeKey = BldgCodeKey;
			m_ActDia = ActDia;
			m_NomDia = NomDia;
			m_Wgt = Wgt;
			m_EqvData = new Collections.BarSizeEqvCollection();

			m_HookLgthData = new Collections.HookLengthCollection();
		}

		public int BarSzKey
		{
			get
			{
				return m_BarSzKey;
			}
		}

		/// <summary>
		/// Each explicit interface member like this one gives write access to its field, while the
		/// public property of the same name stays read-only.
		/// </summary>
		int IBarSizeCreateModify.BarSzKey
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

		public string BarSzID
		{
			get
			{
				return m_BarSzID;
			}
		}

		string IBarSizeCreateModify.BarSzID
		{
			get
			{
				return BarSzID;
			}
			set
			{
				m_BarSzID = value;
			}
		}

		public string BarSzDesc
		{
			get
			{
				return m_BarSzDesc;
			}
		}
		string IBarSizeCreateModify.BarSzDesc
		{
			get
			{
				return BarSzDesc;
			}
			set
			{
				m_BarSzDesc = value;
			}
		}

		public string MatTypeID
		{
			get
			{
				return m_MatTypeID;
			}
		}
		string IBarSizeCreateModify.MatTypeID
		{
			get
			{
				return MatTypeID;
			}
			set
			{
				m_MatTypeID = value;
			}
		}

		public string StdUnitID
		{
			get
			{
				return m_StdUnitID;
			}
		}

		string IBarSizeCreateModify.StdUnitID
		{
			get
			{
				return StdUnitID;
			}
			set
			{
				m_StdUnitID = value;
			}
		}

		public int BldgCodeKey
		{
			get
			{
				return m_BldgCodeKey;
			}
		}

		int IBarSizeCreateModify.BldgCodeKey
		{
			get
			{
				return BldgCodeKey;
			}
			set
			{
				m_BldgCodeKey = value;
			}
		}

		public double ActDia
		{
			get
			{
				return m_ActDia;
			}
		}
		double IBarSizeCreateModify.ActDia
		{
			get
			{
				return ActDia;
			}
			set
			{
				m_ActDia = value;
			}
		}

		public double NomDia
		{
			get
			{
				return m_NomDia;
			}
		}

		double IBarSizeCreateModify.NomDia
		{
			get
			{
				return NomDia;
			}
			set
			{
				m_NomDia = value;
			}
		}

		public double Wgt
		{
			get
			{
				return m_Wgt;
			}
		}
		double IBarSizeCreateModify.Wgt
		{
			get
			{
				return Wgt;
			}
			set
			{
				m_Wgt = value;
			}
		}

		public Collections.BarSizeEqvCollection EqvData
		{
			get
			{
				return m_EqvData;
			}
		}
		Collections.BarSizeEqvCollection IBarSizeCreateModify.EqvData
		{
			get
			{
				return EqvData;
			}
			set
			{
				m_EqvData = value;
			}
		}

		public Collections.HookLengthCollection HookLgthData
		{
			get
			{
				return m_HookLgthData;
			}
		}
		Collections.HookLengthCollection IBarSizeCreateModify.HookLgthData
		{
			get
			{
				return HookLgthData;
			}
			set
			{
				m_HookLgthData = value;
			}
		}

		bool IBarSizeCreateModify.Save()
		{
			Microsoft.VisualBasic.Interaction.MsgBox("This function has not yet been implemented", Microsoft.VisualBasic.MsgBoxStyle.OkOnly);
			return false;
		}

		/// <summary>
		/// Joins the ID and description with a spaced dash, so ID "10" and description "Ten" give
		/// "10 - Ten".
		/// </summary>
		public string IDDashDescription
		{
			get
			{
				return BarSzID + " - " + BarSzDesc;
			}
		}

		/// <summary>
		/// Splits one "tag=value" string, but only when it contains exactly one '='. The tag is
		/// lowercased and trimmed, and the value is trimmed with every double quote removed, so
		/// 'Size = "0.5"' yields tag "size" and value 0.5. Any other input, such as "a=b=c" or text
		/// with no '=', leaves tag and value as the caller passed them.
		/// </summary>
		public static void GetTagValue(string tagValuePair, ref string tag, ref string value)
		{
			string[] sa = tagValuePair.Split(new char[] { '=' });
			if (sa.Length == 2)
			{
				tag = sa[0].ToString().ToLower().Trim();
				value = sa[1].Trim();
				value = value.Replace("\"", string.Empty);
			}
		}

		/// <summary>
		/// Reads designation, size and surface type from an array of tag/value strings, matching
		/// each tag by its lowercased prefix. Malformed entries are skipped because tag is reset to
		/// empty before each parse, and an empty tag matches no prefix. ActDia is not touched here.
		/// </summary>
		public void ParseRebarInfoFromXML(string[] rebarInfoArray, string stdUnitID, int BarSzKey)
		{
			string tag = null;
			string value = null;
			string data = null;

			m_StdUnitID = stdUnitID;
			m_BarSzKey = BarSzKey;
			int i;
			int upperBound = rebarInfoArray.Length - 1;
			for (i = 0; i <= upperBound; i++)
			{
				data = rebarInfoArray[i];
				tag = "";
				value = "";
				GetTagValue(data, ref tag, ref value);
				if (tag.StartsWith("designation"))
				{
					m_BarSzDesc = value;
					m_BarSzID = value;
				}
				else if (tag.StartsWith("size"))
				{
					// The size is converted to a number and, when the unit standard is exactly "I"
					// (the comparison is case-sensitive), multiplied by 25.4, so a size of 0.5
					// becomes 12.7.
					m_NomDia = Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(value);
					if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(m_StdUnitID, "I", false) == 0)
					{
						m_NomDia *= 25.4;
					}
				}
				else if (tag.StartsWith("surfacetype"))
				{
					// An empty surface type falls back to "D".
					if (value.Length > 0)
					{
						m_MatTypeID = value;
					}
					else
					{
						m_MatTypeID = "D";
					}
				}
			}
		}

		/// <summary>
		/// Reads the same values from attributes of the reader's current element, with three
		/// differences. The inch conversion depends on LgthStd rather than SzStd, the actual
		/// diameter is set to the converted nominal one, and the material type is the first
		/// character of the surface type in upper case, so "abc" becomes "A".
		/// </summary>
		public void ParseRebarInfoFromXMLReader(ref System.Xml.XmlTextReader xmlReader, string SzStd, string LgthStd, string WgtStd, int BarSzKey)
		{
			m_StdUnitID = SzStd;
			m_BarSzKey = BarSzKey;
			m_BarSzID = xmlReader.GetAttribute("Designation");
			m_BarSzDesc = m_BarSzID;
			m_NomDia = Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(xmlReader.GetAttribute("Size"));
			if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(LgthStd, "I", false) == 0)
			{
				m_NomDia *= 25.4;
			}
			m_ActDia = m_NomDia;
			m_MatTypeID = (Microsoft.VisualBasic.Strings.Left(xmlReader.GetAttribute("SurfaceType"), 1)).ToUpper();
		}

		/// <summary>
		/// Creates the hook list if it is missing, then adds an entry that copies this bar's
		/// current BarSzKey, BldgCodeKey and StdUnitID. The material type comes from the argument,
		/// not from the bar.
		/// </summary>
		public void AddHookLength(int CtgKey, string MatTypeID, int HookDegKey, string HookDegID, int HookLgthHvy, int HookLgthLgt, int HookJRefHvy, int HookJRefLgt, int HookHRefHvy, int HookHRefLgt, int PinSzHvy, int PinSzLgt)
		{

			if ((m_HookLgthData == null))
			{
				m_HookLgthData = new Collections.HookLengthCollection();
			}
			HookLength newItem = new HookLength(BarSzKey, BldgCodeKey, CtgKey, MatTypeID, StdUnitID, HookDegKey, HookDegID, HookLgthHvy, HookLgthLgt, HookJRefHvy, HookJRefLgt, HookHRefHvy, HookHRefLgt, PinSzHvy, PinSzLgt);
			m_HookLgthData.Add(newItem);
		}

		/// <summary>
		/// Works the same as the overload above, but also passes the heavy and light HookSchedValue
		/// numbers to the HookLength constructor.
		/// </summary>
		public void AddHookLength(int CtgKey, string MatTypeID, int HookDegKey, string HookDegID, int HookLgthHvy, int HookLgthLgt, int HookJRefHvy, int HookJRefLgt, int HookHRefHvy, int HookHRefLgt, int HookSchedValueHvy, int HookSchedValueLgt, int PinSzHvy, int PinSzLgt)
		{

			if ((m_HookLgthData == null))
			{
				m_HookLgthData = new Collections.HookLengthCollection();
			}
			HookLength newItem = new HookLength(BarSzKey, BldgCodeKey, CtgKey, MatTypeID, StdUnitID, HookDegKey, HookDegID, HookLgthHvy, HookLgthLgt, HookJRefHvy, HookJRefLgt, HookHRefHvy, HookHRefLgt, HookSchedValueHvy, HookSchedValueLgt, PinSzHvy, PinSzLgt);

			m_HookLgthData.Add(newItem);
		}

	}

}
