/*
 * Holds one mesh mark record. The constructor reads scalar fields and two child collections from
 * an XElement, converting each length from the given unit with Common.UMLToMM. GetXML writes a
 * MESH_MARK_DETAIL element back out, converting lengths with Common.mmToUML. Lengths are stored as
 * nullable integers but exposed through non-nullable int accessors, so reading a length whose
 * field has no value throws. The bar size, grade, category, material type, shape name and end
 * point IDs and keys are not part of the XML and are set only through their accessors. ShapeError
 * and FailedValidation are linked: clearing the error resets FailedValidation to 0.
 */
using System;
using welvaLix.Common.RDX.Interfaces;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace welvaLix.Common.RDX
{
	/// <summary>
	/// The ClassId passed to ComClass is the same string as the Guid attribute below, so if either
	/// changes, the other must change with it.
	/// </summary>
	[ComClass(MeshMark.ClassId, MeshMark.InterfaceId, MeshMark.EventsId)]
	[Serializable]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("84FCBC97-E575-4132-9EC5-2EC9A47EF30D")]
	public class MeshMark : Validation, iaSaMark
	{
		#region "Automation Support"

		public const string ClassId = "84FCBC97-E575-4132-9EC5-2EC9A47EF30D";
		public const string InterfaceId = "F86F1E5E-E0FA-4a23-B6BE-666C9F856ECD";
		public const string EventsId = "4405C5B4-31E7-4e4c-92A7-91692F8502D1";
		#endregion

		#region "Variable Declarations"

		private string m_BarMark;
		private string m_ShpNameID;
		private Nullable<int> m_BendDed;
		private Nullable<int> m_PinSz;
		private string m_FabMeshPriceClass;
		private string m_FldMsg;
		private string m_ShopMsg;
		private Nullable<int> m_WidthTheor;
		private Nullable<int> m_WidthCut;
		private Nullable<int> m_WidthPay;
		private Nullable<int> m_LgthTheor;
		private Nullable<int> m_LgthCut;
		private Nullable<int> m_LgthPay;
		private Nullable<Double> m_Area;
		private string m_ItemID;
		private string m_ItemCode;
		private string m_BentAlong;
		private string m_TranBars;
		private Nullable<int> m_NorthOvrHang;
		private Nullable<int> m_SouthOvrHang;
		private Nullable<int> m_EastOvrHang;
		private Nullable<int> m_WestOvrHang;
		private string m_BVBS;

		/// <summary>
		/// The integer keys start at -1 and the bar size ID starts as an empty string, while the
		/// other IDs start null; nothing in this class reads these defaults.
		/// </summary>
		private int m_ShpNameKey = -(1);
		private string m_BarSzID = "";
		private int m_BarSzKey = -(1);
		private string m_GrdID;
		private int m_GrdKey = -(1);
		private string m_CtgID;
		private int m_CtgKey = -(1);
		private string m_MatTypeID;

		private List<BendDim> m_BendDims = new List<BendDim>();
		private List<BarGeo> m_BarGeos = new List<BarGeo>();

		private int m_RightEPKey = -(1);
		private int m_LeftEPKey = -(1);
		/// <summary>
		/// Starts at 0 and is set back to 0 by set_ShapeError whenever the error text is cleared.
		/// </summary>
		private Nullable<Int16> m_FailedValidation = 0;
		private string m_ShapeError;
		#endregion


		public MeshMark()
		{
			object Obj = this;
			Common.Init(ref Obj);
		}

		/// <summary>
		/// LgthUOM names the unit the incoming lengths use; each length goes through Common.UMLToMM
		/// before it is stored, and every BendDim and BarGeo child receives the same unit string.
		/// </summary>
		public MeshMark(XElement XElem, string LgthUOM)
		{
			XElement Elem0 = default(XElement);
			XElement Elem1 = default(XElement);
			string Value;
			object Obj = this;

			Common.Init(ref Obj);

			//basics
			m_BarMark = Common.GetValue(XElem, "BarMark");
			m_ShpNameID = Common.GetValue(XElem, "ShapeName");
			// Value is passed by ref to UMLToMM, so it is reassigned from GetValue before each
			// conversion rather than reused.
			Value = Common.GetValue(XElem, "BCD");
			this.m_BendDed = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "PinSize");
			this.m_PinSz = Common.UMLToMM(ref Value, LgthUOM);
			m_FabMeshPriceClass = Common.GetValue(XElem, "FabMeshPriceClass");
			m_FldMsg = Common.GetValue(XElem, "FieldMessage");
			Value = Common.GetValue(XElem, "WidthTheoretical");
			this.m_WidthTheor = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "WidthCut");
			this.m_WidthCut = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "WidthPay");
			this.m_WidthPay = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "LengthTheoretical");
			this.m_LgthTheor = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "LengthCut");
			this.m_LgthCut = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "LengthPay");
			this.m_LgthPay = Common.UMLToMM(ref Value, LgthUOM);
			this.m_Area = Conversions.ToDouble(Common.GetValue(XElem, "Area"));
			m_ShopMsg = Common.GetValue(XElem, "ShopMessage");
			m_ItemID = Common.GetValue(XElem, "ItemID");
			m_ItemCode = Common.GetValue(XElem, "ItemCode");
			m_BentAlong = Common.GetValue(XElem, "BentAlong");
			m_TranBars = Common.GetValue(XElem, "TranBars");
			Value = Common.GetValue(XElem, "NorthOverHang");
			this.m_NorthOvrHang = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "SouthOverHang");
			this.m_SouthOvrHang = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "EastOverHang");
			this.m_EastOvrHang = Common.UMLToMM(ref Value, LgthUOM);
			Value = Common.GetValue(XElem, "WestOverHang");
			this.m_WestOvrHang = Common.UMLToMM(ref Value, LgthUOM);
			m_BVBS = Common.GetValue(XElem, "BVBS");

			// Replaces the list made by the field initializer. Elements(...).Elements() yields
			// every child of every BENDING_DIMENSIONS element in document order, and the list
			// stays empty when there is none.
			m_BendDims = new List<BendDim>();
			foreach (XElement currentElem0 in XElem.Elements("BENDING_DIMENSIONS").Elements())
			{
				Elem0 = currentElem0;
				m_BendDims.Add(new BendDim(Elem0, LgthUOM));
			}
			// Built the same way from the children of BAR_GEOS, each child receiving the same unit
			// as the bending dimensions.
			m_BarGeos = new List<BarGeo>();
			foreach (XElement currentElem1 in XElem.Elements("BAR_GEOS").Elements())
			{
				Elem1 = currentElem1;
				m_BarGeos.Add(new BarGeo(Elem1, LgthUOM));
			}
		}

		/// <summary>
		/// Returns a fixed type number that nothing else in this class uses.
		/// </summary>
		public override int StringTypeNo { get
		{
			return 369;
		} }
		/// <summary>
		/// ID is an alias for the bar mark: reading and writing it go through get_BarMark and
		/// set_BarMark.
		/// </summary>
		public override string ID { get
		{
			return get_BarMark();
		}
		set
		{
			set_BarMark(value);
		} }

		/// <summary>
		/// Joins the shape name with fixed placeholder text; a null shape name simply drops out of
		/// the concatenation. The setter discards its value, so assigning Desc has no effect.
		/// </summary>
		public override string Desc { get
		{
			return get_ShpNameID() + "  Bar Sz Grade Coating goes here";
		}

		set
		{
		} }

		public string get_BarMark()
		{
			return m_BarMark;
		}
		public void set_BarMark(string value)
		{
			m_BarMark = value;
		}

		public string get_ShpNameID()
		{
			return m_ShpNameID;
		}
		public void set_ShpNameID(string value)
		{
			m_ShpNameID = value;
		}

		/// <summary>
		/// The getter throws InvalidOperationException when m_BendDed has no value. Convert.ToInt32
		/// on an int returns it unchanged, so the setter just stores the value.
		/// </summary>
		public int BendDed {
			get {
				int BendDed = m_BendDed.Value;
				return BendDed;
			}
			set {
				m_BendDed = System.Convert.ToInt32(value);
			}
		}

		public int get_PinSz() {
			int BendDed = m_PinSz.Value;
			return BendDed;
		}
		public void set_PinSz(int value) {
			m_PinSz = System.Convert.ToInt32(value);
		}

		public string FabMeshPriceClassID {
			get { return m_FabMeshPriceClass; }
			set { m_FabMeshPriceClass = value; }
		}

		public string FldMsg {
			get { return m_FldMsg; }
			set { m_FldMsg = value; }
		}

		public string ShopMsg {
			get { return m_ShopMsg; }
			set { m_ShopMsg = value; }
		}

		/// <summary>
		/// Follows the same pattern as BendDed, as do the other int length and overhang accessors
		/// below: reading throws when the field is empty.
		/// </summary>
		public int WidthTheor {
			get {
				int WidthTheor = m_WidthTheor.Value;
				return WidthTheor;
			}
			set {
				m_WidthTheor = System.Convert.ToInt32(value);
			}
		}

		public int WidthCut {
			get {
				int WidthCut = m_WidthCut.Value;
				return WidthCut;
			}
			set {
				m_WidthCut = System.Convert.ToInt32(value);
			}
		}

		public int WidthPay {
			get {
				int WidthPay = m_WidthPay.Value;
				return WidthPay;
			}
			set {
				m_WidthPay = System.Convert.ToInt32(value);
			}
		}
		public int get_LgthTheor() {
			int LgthTheor = m_LgthTheor.Value;
			return LgthTheor;
		}
		public void set_LgthTheor(int value) {
			m_LgthTheor = System.Convert.ToInt32(value);
		}
		public int get_LgthCut() {
			int LgthCut = m_LgthCut.Value;
			return LgthCut;
		}
		public void set_LgthCut(int value) {
			m_LgthCut = System.Convert.ToInt32(value);
		}
		public int get_LgthPay() {
			int LgthPay = m_LgthPay.Value;
			return LgthPay;
		}
		public void set_LgthPay(int value) {
			m_LgthPay = System.Convert.ToInt32(value);
		}

		/// <summary>
		/// Unlike the lengths, Area stays nullable through its property, so a missing value reads
		/// as null instead of throwing.
		/// </summary>
		public Nullable<Double> Area {
			get { return m_Area; }
			set { m_Area = value; }
		}

		public string ItemID {
			get { return m_ItemID; }
			set { m_ItemID = value; }
		}

		public string ItemCode {
			get { return m_ItemCode; }
			set { m_ItemCode = value; }
		}

		public string BentAlong {
			get { return m_BentAlong; }
			set { m_BentAlong = value; }
		}

		public string TranBars {
			get { return m_TranBars; }
			set { m_TranBars = value; }
		}

		public int NorthOvrHang {
			get {
				int NorthOvrHang = m_NorthOvrHang.Value;
				return NorthOvrHang;
			}
			set {
				m_NorthOvrHang = System.Convert.ToInt32(value);
			}
		}

		public int SouthOvrHang {
			get {
				int SouthOvrHang = m_SouthOvrHang.Value;
				return SouthOvrHang;
			}
			set {
				m_SouthOvrHang = System.Convert.ToInt32(value);
			}
		}

		public int EastOvrHang {
			get {
				int EastOvrHang = m_EastOvrHang.Value;
				return EastOvrHang;
			}
			set {
				m_EastOvrHang = System.Convert.ToInt32(value);
			}
		}

		public int WestOvrHang {
			get {
				int WestOvrHang = m_WestOvrHang.Value;
				return WestOvrHang;
			}
			set {
				m_WestOvrHang = System.Convert.ToInt32(value);
			}
		}

		public string BVBS {
			get { return m_BVBS; }
			set { m_BVBS = value; }
		}
		public List<BendDim> get_BendDims() {
			return m_BendDims;
		}
		public void set_BendDims(List<BendDim> value) {
			m_BendDims = value;
		}
		public List<BarGeo> get_BarGeos() {
			return m_BarGeos;
		}
		public void set_BarGeos(List<BarGeo> value) {
			m_BarGeos = value;
		}

		public string get_BarSzID() {
			return m_BarSzID;
		}
		public void set_BarSzID(string value) {
			m_BarSzID = value;
		}
		public int get_BarSzKey() {
			return m_BarSzKey;
		}
		public void set_BarSzKey(int value) {
			m_BarSzKey = value;
		}
		public string get_GrdID() {
			return m_GrdID;
		}
		public void set_GrdID(string value) {
			m_GrdID = value;
		}
		public int get_GrdKey() {
			return m_GrdKey;
		}
		public void set_GrdKey(int value) {
			m_GrdKey = value;
		}
		public string get_CtgID() {
			return m_CtgID;
		}
		public void set_CtgID(string value) {
			m_CtgID = value;
		}
		public int get_CtgKey() {
			return m_CtgKey;
		}
		public void set_CtgKey(int value) {
			m_CtgKey = value;
		}
		public string get_MatTypeID() {
			return m_MatTypeID;
		}
		public void set_MatTypeID(string value) {
			m_MatTypeID = value;
		}

		public int get_ShpNameKey() {
			return m_ShpNameKey;
		}
		public void set_ShpNameKey(int value) {
			m_ShpNameKey = value;
		}
		public int get_RightEPKey() {
			return m_RightEPKey;
		}
		public void set_RightEPKey(int value) {
			m_RightEPKey = value;
		}
		public int get_LeftEPKey() {
			return m_LeftEPKey;
		}
		public void set_LeftEPKey(int value) {
			m_LeftEPKey = value;
		}
		/// <summary>
		/// Convert.ToInt16 receives the nullable boxed as an object, so a field with no value reads
		/// as 0 rather than throwing.
		/// </summary>
		public short get_FailedValidation() {
			short FailedValidation = System.Convert.ToInt16(m_FailedValidation);
			return FailedValidation;
		}
		public void set_FailedValidation(short value) {
			m_FailedValidation = System.Convert.ToInt16(value);
		}
		public string get_ShapeError() {
			return m_ShapeError;
		}
		public void set_ShapeError(string value) {
			m_ShapeError = value;
			// Only clearing the error (null, empty or all whitespace) touches FailedValidation,
			// resetting it to 0. Setting a non-empty error leaves the flag as it was, so callers
			// set it separately.
			if (value == null || value.Trim() == "") {
				m_FailedValidation = 0;
			}
		}


		/// <summary>
		/// Writes every scalar field under the same element name the constructor reads, converting
		/// lengths back with Common.mmToUML in the given unit, while Area and the text fields go
		/// out unconverted. The ID and key fields and the BarGeos list are not written.
		/// </summary>
		public XElement GetXML(string LgthUOM)
		{
			// A null content value, such as an Area with no value, produces an empty element. The
			// LINQ query adds one child per BendDim, each built by BendDim.GetXML with the same
			// unit, so an empty list gives an empty BENDING_DIMENSIONS element.
			return new XElement("MESH_MARK_DETAIL", 
				new XElement("BarMark", m_BarMark), 
				new XElement("ShapeName", m_ShpNameID), 
				new XElement("BCD", Common.mmToUML(m_BendDed, LgthUOM)), 
				new XElement("PinSize", Common.mmToUML(m_PinSz, LgthUOM)), 
				new XElement("FabMeshPriceClass", m_FabMeshPriceClass), 
				new XElement("FieldMessage", m_FldMsg), 
				new XElement("WidthTheoretical", Common.mmToUML(m_WidthTheor, LgthUOM)), 
				new XElement("WidthCut", Common.mmToUML(m_WidthCut, LgthUOM)), 
				new XElement("WidthPay", Common.mmToUML(m_WidthPay, LgthUOM)), 
				new XElement("LengthTheoretical", Common.mmToUML(m_LgthTheor, LgthUOM)), 
				new XElement("LengthCut", Common.mmToUML(m_LgthCut, LgthUOM)), 
				new XElement("LengthPay", Common.mmToUML(m_LgthPay, LgthUOM)), 
				new XElement("Area", m_Area), 
				new XElement("ShopMessage", m_ShopMsg), 
				new XElement("ItemID", m_ItemID), 
				new XElement("ItemCode", m_ItemCode), 
				new XElement("BentAlong", m_BentAlong), 
				new XElement("TranBars", m_TranBars), 
				new XElement("NorthOverHang", Common.mmToUML(m_NorthOvrHang, LgthUOM)), 
				new XElement("SouthOverHang", Common.mmToUML(m_SouthOvrHang, LgthUOM)), 
				new XElement("EastOverHang", Common.mmToUML(m_EastOvrHang, LgthUOM)), 
				new XElement("WestOverHang", Common.mmToUML(m_WestOvrHang, LgthUOM)), 
				new XElement("BVBS", m_BVBS), 
				new XElement("BENDING_DIMENSIONS", from BendDim in get_BendDims() select BendDim.GetXML(LgthUOM))
			);
		}
	}
}
