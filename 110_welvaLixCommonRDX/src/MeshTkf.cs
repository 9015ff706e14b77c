/*
 * Holds one fabricated mesh detail line in nullable fields, fills them either from an XML element
 * or through COM-visible properties, and writes them back out as XML. The XML constructor reads
 * each child value with Common.GetValue. It passes length-like values through Common.UMLToMM with
 * the caller's unit string, and converts numeric text with the Visual Basic Conversions helpers.
 * The value-typed properties unwrap their nullable fields, so each one can only be read once its
 * field holds a value. GetXML reverses the load: it builds a FABRICATED_MESH_DETAIL element whose
 * children use the same names the constructor reads, and sends the same length fields through
 * Common.mmToUML. The class also overrides StringTypeNo, ID and Desc from its Validation base,
 * deriving ID and Desc from BarMark and ItemID.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace welvaLix.Common.RDX
{
#pragma warning disable 0162
    /// <summary>
    /// COM registration for the class. The class, interface and events GUIDs passed to ComClass
    /// match the constants below. ClassInterfaceType.None means no class interface is generated, so
    /// COM clients reach the members only through the _MeshTkf interface.
    /// </summary>
    [Serializable, System.Runtime.InteropServices.Guid("CF8F1C62-F155-4f1d-AECA-8508BCD5812C"), ComClass("CF8F1C62-F155-4f1d-AECA-8508BCD5812C", "45B89B39-A305-4116-8223-C404C1D614F3", "A2BBA6C1-B495-43b1-B30C-50E1722706E0"), System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class MeshTkf : welvaLix.Common.RDX.Validation, welvaLix.Common.RDX.MeshTkf._MeshTkf
    {
        #region " GUIDs "
        /// <summary>
        /// Same value as the Guid attribute and the first ComClass argument; changing one without
        /// the others breaks COM registration.
        /// </summary>
        public const string ClassId = "CF8F1C62-F155-4f1d-AECA-8508BCD5812C";
        /// <summary>
        /// Must equal the Guid on the _MeshTkf interface and the second ComClass argument.
        /// </summary>
        public const string InterfaceId = "45B89B39-A305-4116-8223-C404C1D614F3";
        /// <summary>
        /// Passed to ComClass as the events GUID.
        /// </summary>
        public const string EventsId = "A2BBA6C1-B495-43b1-B30C-50E1722706E0";
        #endregion

        #region " Private Variables "
        /// <summary>
        /// Backing fields for the properties. Value-typed data sits in nullable fields, so an
        /// instance can exist before anything is loaded; the matching properties cast each field to
        /// its plain type on read.
        /// </summary>
        private string m_ItemID;
        private string m_ItemCode;
        private int? m_Qty;
        private string m_Mult1;
        private string m_Mult2;
        /// <summary>
        /// The width, length, bend deduction and overhang fields hold what Common.UMLToMM returned,
        /// not the raw XML text, and GetXML converts them back with Common.mmToUML.
        /// </summary>
        private int? m_WidthTheor;
        private int? m_WidthCut;
        private int? m_WidthPay;
        private int? m_LgthTheor;
        private int? m_LgthCut;
        private int? m_LgthPay;
        private string m_BarMark;
        private int? m_BendDed;
        /// <summary>
        /// BCDOverride, DirectShip and ExactBndlPcs are short, so during the XML load a value
        /// outside -32768..32767 makes Conversions.ToShort throw.
        /// </summary>
        private short? m_BCDOverride;
        private string m_FabMeshPriceClass;
        private int? m_NorthOvrHang;
        private int? m_SouthOvrHang;
        private int? m_EastOvrHang;
        private int? m_WestOvrHang;
        private double? m_Area;
        private int? m_ItemTagColor1ID;
        private int? m_ItemTagColor2ID;
        private int? m_ItemTagShp1ID;
        private int? m_ItemTagShp2ID;
        private int? m_MBTagColor1ID;
        private int? m_MBTagColor2ID;
        private int? m_MBTagShp1ID;
        private int? m_MBTagShp2ID;
        private string m_Notes;
        private string m_Label;
        private string m_PlanMark;
        private string m_Sect;
        private string m_ShopMsg;
        private string m_FieldMsg;
        private short? m_DirectShip;
        private string m_SegID;
        private string m_SubSegID;
        /// <summary>
        /// One store shared by the PlacingID and PlacingCodeID properties. It is held as a number
        /// although both properties expose it as a string.
        /// </summary>
        private int? m_PlacingID;
        private string m_UserDfndDesc;
        private int? m_BndlGroup;
        private short? m_ExactBndlPcs;
        private int? m_MaxBndlPcs;
        /// <summary>
        /// Row number read from and written to the LineNum element; GetXML emits it as the first
        /// child.
        /// </summary>
        private int? m_LineNum;
        #endregion

        #region " Constructors "
        /// <summary>
        /// Only runs Common.Init and reads no XML, so any field Init does not set stays null and
        /// the matching value-typed property throws until it is assigned.
        /// </summary>
        public MeshTkf() : base()
        {
            // Init takes the instance through a ref object parameter, and "this" cannot be passed
            // by ref inside a class, so it is first copied into a local.
            object Self = this;
            welvaLix.Common.RDX.Common.Init(ref Self);
        }

        /// <summary>
        /// Loads every field from the child elements of XElem. LgthUOM names the unit of the length
        /// values in that XML and is handed unchanged to each UMLToMM call.
        /// </summary>
        public MeshTkf(XElement XElem, string LgthUOM)
        {
            object Self = this;
            welvaLix.Common.RDX.Common.Init(ref Self);
            // Scratch holder for each length text, needed because UMLToMM takes its argument by
            // ref. It is reassigned from GetValue before every call, so whatever one call leaves
            // in it never reaches the next.
            string TempValue = null;
            // Conversions.ToInteger returns 0 for a null string and throws InvalidCastException
            // for text it cannot parse, including an empty string. It rounds fractional text to
            // the nearest integer, half to even, so "2.5" gives 2 and "3.5" gives 4. A throw at
            // any point aborts the whole constructor, and no partly filled instance is returned.
            m_LineNum = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "LineNum"));
            m_ItemID = welvaLix.Common.RDX.Common.GetValue(XElem, "ItemID");
            m_ItemCode = welvaLix.Common.RDX.Common.GetValue(XElem, "ItemCode");
            m_Qty = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "Qty"));
            // The element names "Multipler1" and "Multipler2" are spelled the same way in GetXML;
            // renaming only one side would stop a written element from being read back.
            m_Mult1 = welvaLix.Common.RDX.Common.GetValue(XElem, "Multipler1");
            m_Mult2 = welvaLix.Common.RDX.Common.GetValue(XElem, "Multipler2");
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "WidthTheor");
            // Every length-like value goes through UMLToMM with the same LgthUOM, so widths,
            // lengths, bend deduction and overhangs all end up in one unit in the fields.
            m_WidthTheor = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "WidthCut");
            m_WidthCut = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "WidthPay");
            m_WidthPay = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            // The lengths are read in Cut, Pay, Theor order while GetXML writes Theor, Cut, Pay.
            // Each GetValue call names its own element, so the order of these statements only
            // matters for which exception surfaces first.
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "LengthCut");
            m_LgthCut = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "LengthPay");
            m_LgthPay = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "LengthTheor");
            m_LgthTheor = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            m_BarMark = welvaLix.Common.RDX.Common.GetValue(XElem, "BarMark");
            // The bend deduction is read from an element named "BCD", not "BendDed"; GetXML writes
            // the same name back.
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "BCD");
            m_BendDed = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            // Conversions.ToShort follows the same null, parse and rounding rules as ToInteger,
            // and also throws OverflowException for numbers beyond the short range.
            m_BCDOverride = (short?)Conversions.ToShort(welvaLix.Common.RDX.Common.GetValue(XElem, "BCDOverride"));
            m_FabMeshPriceClass = welvaLix.Common.RDX.Common.GetValue(XElem, "FabMeshPriceClass");
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "NorthOverHang");
            m_NorthOvrHang = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "SouthOverHang");
            m_SouthOvrHang = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "EastOverHang");
            m_EastOvrHang = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            TempValue = welvaLix.Common.RDX.Common.GetValue(XElem, "WestOverHang");
            m_WestOvrHang = (int?)welvaLix.Common.RDX.Common.UMLToMM(ref TempValue, LgthUOM);
            // Area is parsed as a plain number with no LgthUOM conversion, so it keeps whatever
            // units the XML carries. A null string gives 0 here as well.
            m_Area = Conversions.ToDouble(welvaLix.Common.RDX.Common.GetValue(XElem, "Area"));
            // The four item tag IDs and the four MB tag IDs are numeric. Their element names omit
            // "ID" ("ItemTagColor1", "MBTagShape2" and so on), and GetXML writes the same names.
            m_ItemTagColor1ID = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "ItemTagColor1"));
            m_ItemTagColor2ID = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "ItemTagColor2"));
            m_ItemTagShp1ID = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "ItemTagShape1"));
            m_ItemTagShp2ID = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "ItemTagShape2"));
            m_MBTagColor1ID = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "MBTagColor1"));
            m_MBTagColor2ID = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "MBTagColor2"));
            m_MBTagShp1ID = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "MBTagShape1"));
            m_MBTagShp2ID = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "MBTagShape2"));
            // Element names differ from field names here: Notes comes from "Note", PlanMark from
            // "Plan" and Sect from "Section". String fields are stored exactly as GetValue returns
            // them, without parsing.
            m_Notes = welvaLix.Common.RDX.Common.GetValue(XElem, "Note");
            m_Label = welvaLix.Common.RDX.Common.GetValue(XElem, "Label");
            m_PlanMark = welvaLix.Common.RDX.Common.GetValue(XElem, "Plan");
            m_Sect = welvaLix.Common.RDX.Common.GetValue(XElem, "Section");
            m_ShopMsg = welvaLix.Common.RDX.Common.GetValue(XElem, "ShopMessage");
            m_FieldMsg = welvaLix.Common.RDX.Common.GetValue(XElem, "FieldMessage");
            m_DirectShip = (short?)Conversions.ToShort(welvaLix.Common.RDX.Common.GetValue(XElem, "DirectShip"));
            m_SegID = welvaLix.Common.RDX.Common.GetValue(XElem, "SegmentID");
            m_SubSegID = welvaLix.Common.RDX.Common.GetValue(XElem, "SubSegmentID");
            // Read from "PlacingCodeID", the same element GetXML writes; this one number later
            // backs both placing properties.
            m_PlacingID = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "PlacingCodeID"));
            m_UserDfndDesc = welvaLix.Common.RDX.Common.GetValue(XElem, "UserDefinedDesc");
            // BndlGroup comes from "BundleGroup", ExactBndlPcs from "ExactBundlePieces" and
            // MaxBndlPcs from "PiecesPerBundle". The property names and element names differ, so
            // both must be kept in step with GetXML.
            m_BndlGroup = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "BundleGroup"));
            m_ExactBndlPcs = (short?)Conversions.ToShort(welvaLix.Common.RDX.Common.GetValue(XElem, "ExactBundlePieces"));
            m_MaxBndlPcs = (int?)Conversions.ToInteger(welvaLix.Common.RDX.Common.GetValue(XElem, "PiecesPerBundle"));
        }
        #endregion

        #region " Interface "
        /// <summary>
        /// COM dispatch interface. Each property carries one DispId on the property and on both
        /// accessors, and late-bound callers bind by these numbers, so an existing number must not
        /// be changed or reused. The numbering here starts at 4 and runs to 48.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true), System.Runtime.InteropServices.Guid("45B89B39-A305-4116-8223-C404C1D614F3")]
        public interface _MeshTkf
        {
            [System.Runtime.InteropServices.DispId(4)]
            string ItemID
            {
                [DispId(4)]
                get;
                [DispId(4)]
                set;
            }

            [System.Runtime.InteropServices.DispId(5)]
            string ItemCode
            {
                [DispId(5)]
                get;
                [DispId(5)]
                set;
            }

            /// <summary>
            /// Exposed to COM as a plain int, so a COM read of Qty goes through the same null
            /// unwrap as the class property and fails the same way when the field is empty.
            /// </summary>
            [System.Runtime.InteropServices.DispId(6)]
            int Qty
            {
                [DispId(6)]
                get;
                [DispId(6)]
                set;
            }

            [System.Runtime.InteropServices.DispId(7)]
            string Mult1
            {
                [DispId(7)]
                get;
                [DispId(7)]
                set;
            }

            [System.Runtime.InteropServices.DispId(8)]
            string Mult2
            {
                [DispId(8)]
                get;
                [DispId(8)]
                set;
            }

            /// <summary>
            /// The width and length members use COM numbers 9 to 14; their values are in the unit
            /// the constructor's UMLToMM produced, not the unit of the source XML.
            /// </summary>
            [System.Runtime.InteropServices.DispId(9)]
            int WidthTheor
            {
                [DispId(9)]
                get;
                [DispId(9)]
                set;
            }

            [System.Runtime.InteropServices.DispId(10)]
            int WidthCut
            {
                [DispId(10)]
                get;
                [DispId(10)]
                set;
            }

            [System.Runtime.InteropServices.DispId(11)]
            int WidthPay
            {
                [DispId(11)]
                get;
                [DispId(11)]
                set;
            }

            [System.Runtime.InteropServices.DispId(12)]
            int LgthTheor
            {
                [DispId(12)]
                get;
                [DispId(12)]
                set;
            }

            [System.Runtime.InteropServices.DispId(13)]
            int LgthCut
            {
                [DispId(13)]
                get;
                [DispId(13)]
                set;
            }

            [System.Runtime.InteropServices.DispId(14)]
            int LgthPay
            {
                [DispId(14)]
                get;
                [DispId(14)]
                set;
            }

            [System.Runtime.InteropServices.DispId(15)]
            string BarMark
            {
                [DispId(15)]
                get;
                [DispId(15)]
                set;
            }

            [System.Runtime.InteropServices.DispId(16)]
            int BendDed
            {
                [DispId(16)]
                get;
                [DispId(16)]
                set;
            }

            /// <summary>
            /// Short on the interface as in the class, so COM callers must stay within the short
            /// range.
            /// </summary>
            [System.Runtime.InteropServices.DispId(17)]
            short BCDOverride
            {
                [DispId(17)]
                get;
                [DispId(17)]
                set;
            }

            /// <summary>
            /// Named FabMeshPriceClassID on the interface and the class, while the backing field
            /// and the XML element drop the "ID".
            /// </summary>
            [System.Runtime.InteropServices.DispId(18)]
            string FabMeshPriceClassID
            {
                [DispId(18)]
                get;
                [DispId(18)]
                set;
            }

            [System.Runtime.InteropServices.DispId(19)]
            int NorthOvrHang
            {
                [DispId(19)]
                get;
                [DispId(19)]
                set;
            }

            [System.Runtime.InteropServices.DispId(20)]
            int SouthOvrHang
            {
                [DispId(20)]
                get;
                [DispId(20)]
                set;
            }

            [System.Runtime.InteropServices.DispId(21)]
            int EastOvrHang
            {
                [DispId(21)]
                get;
                [DispId(21)]
                set;
            }

            [System.Runtime.InteropServices.DispId(22)]
            int WestOvrHang
            {
                [DispId(22)]
                get;
                [DispId(22)]
                set;
            }

            /// <summary>
            /// The only double on the interface; it is stored and written without unit conversion.
            /// </summary>
            [System.Runtime.InteropServices.DispId(23)]
            double Area
            {
                [DispId(23)]
                get;
                [DispId(23)]
                set;
            }

            [System.Runtime.InteropServices.DispId(24)]
            int ItemTagColor1ID
            {
                [DispId(24)]
                get;
                [DispId(24)]
                set;
            }

            [System.Runtime.InteropServices.DispId(25)]
            int ItemTagColor2ID
            {
                [DispId(25)]
                get;
                [DispId(25)]
                set;
            }

            [System.Runtime.InteropServices.DispId(26)]
            int ItemTagShp1ID
            {
                [DispId(26)]
                get;
                [DispId(26)]
                set;
            }

            [System.Runtime.InteropServices.DispId(27)]
            int ItemTagShp2ID
            {
                [DispId(27)]
                get;
                [DispId(27)]
                set;
            }

            [System.Runtime.InteropServices.DispId(28)]
            int MBTagColor1ID
            {
                [DispId(28)]
                get;
                [DispId(28)]
                set;
            }

            [System.Runtime.InteropServices.DispId(29)]
            int MBTagColor2ID
            {
                [DispId(29)]
                get;
                [DispId(29)]
                set;
            }

            [System.Runtime.InteropServices.DispId(30)]
            int MBTagShp1ID
            {
                [DispId(30)]
                get;
                [DispId(30)]
                set;
            }

            [System.Runtime.InteropServices.DispId(31)]
            int MBTagShp2ID
            {
                [DispId(31)]
                get;
                [DispId(31)]
                set;
            }

            [System.Runtime.InteropServices.DispId(32)]
            string Notes
            {
                [DispId(32)]
                get;
                [DispId(32)]
                set;
            }

            [System.Runtime.InteropServices.DispId(33)]
            string Label
            {
                [DispId(33)]
                get;
                [DispId(33)]
                set;
            }

            [System.Runtime.InteropServices.DispId(34)]
            string PlanMark
            {
                [DispId(34)]
                get;
                [DispId(34)]
                set;
            }

            [System.Runtime.InteropServices.DispId(35)]
            string Sect
            {
                [DispId(35)]
                get;
                [DispId(35)]
                set;
            }

            [System.Runtime.InteropServices.DispId(36)]
            string ShopMsg
            {
                [DispId(36)]
                get;
                [DispId(36)]
                set;
            }

            [System.Runtime.InteropServices.DispId(37)]
            string FieldMsg
            {
                [DispId(37)]
                get;
                [DispId(37)]
                set;
            }

            [System.Runtime.InteropServices.DispId(38)]
            short DirectShip
            {
                [DispId(38)]
                get;
                [DispId(38)]
                set;
            }

            [System.Runtime.InteropServices.DispId(39)]
            string SegID
            {
                [DispId(39)]
                get;
                [DispId(39)]
                set;
            }

            [System.Runtime.InteropServices.DispId(40)]
            string SubSegID
            {
                [DispId(40)]
                get;
                [DispId(40)]
                set;
            }

            /// <summary>
            /// Obsolete alias at DispId 41, kept next to PlacingCodeID at DispId 42. In the class,
            /// both read and write the same number.
            /// </summary>
            [System.Runtime.InteropServices.DispId(41)]
            [Obsolete("This method is deprecated, use PlacingCodeID instead.")]
            string PlacingID
            {
                [DispId(41)]
                get;
                [DispId(41)]
                set;
            }

            [System.Runtime.InteropServices.DispId(42)]
            string PlacingCodeID
            {
                [DispId(42)]
                get;
                [DispId(42)]
                set;
            }

            [System.Runtime.InteropServices.DispId(43)]
            string UserDfndDesc
            {
                [DispId(43)]
                get;
                [DispId(43)]
                set;
            }

            [System.Runtime.InteropServices.DispId(44)]
            int BndlGroup
            {
                [DispId(44)]
                get;
                [DispId(44)]
                set;
            }

            [System.Runtime.InteropServices.DispId(45)]
            short ExactBndlPcs
            {
                [DispId(45)]
                get;
                [DispId(45)]
                set;
            }

            [System.Runtime.InteropServices.DispId(46)]
            int MaxBndlPcs
            {
                [DispId(46)]
                get;
                [DispId(46)]
                set;
            }

            /// <summary>
            /// LineNum was given the highest property number, 47, although GetXML writes it first;
            /// DispIds do not follow element order.
            /// </summary>
            [System.Runtime.InteropServices.DispId(47)]
            int LineNum
            {
                [DispId(47)]
                get;
                [DispId(47)]
                set;
            }
            /// <summary>
            /// GetXML is exposed as a COM method with DispId 48. The caller passes the unit string
            /// the length values should be written in.
            /// </summary>
            [System.Runtime.InteropServices.DispId(48)]
            XElement GetXML(string LgthUOM);
        }
        #endregion

        #region " ValInfo Interface "
        /// <summary>
        /// Constant type number reported to the Validation base; every instance returns the same
        /// value.
        /// </summary>
        public override int StringTypeNo { get
        {
            return 8518;
        } }

        /// <summary>
        /// ID is derived from BarMark on every read, so it is null whenever BarMark is null.
        /// </summary>
        public override string ID { get
        {
            return BarMark;
        }

        // The setter body is empty, so assigning ID has no effect and reading it still returns
        // BarMark.
        set
        {

        } }

        /// <summary>
        /// Joins BarMark and ItemID with one space. BarMark "M1" and ItemID "A7" give "M1 A7". A
        /// null part concatenates as empty, so a null ItemID gives "M1 " with a trailing space.
        /// </summary>
        public override string Desc { get
        {
            return BarMark + " " + ItemID;
        }

        // Assignments to Desc are discarded; changing BarMark or ItemID is the only way to change
        // it.
        set
        {

        } }
        #endregion

        #region " Properties "
        public string ItemID
        {
            get
            {
                return m_ItemID;
            }
            set
            {
                m_ItemID = value;
            }
        }

        public string ItemCode
        {
            get
            {
                return m_ItemCode;
            }
            set
            {
                m_ItemCode = value;
            }
        }

        /// <summary>
        /// Value-typed properties share one pattern: the getter casts the nullable field to its
        /// plain type, which throws InvalidOperationException if the field is still null, and the
        /// setter wraps the value back.
        /// </summary>
        public int Qty
        {
            get
            {
                // After the XML constructor this is never null, because ToInteger turns a null
                // string into 0; only an instance built without XML and never assigned can hit the
                // throw.
                int Qty = (int)m_Qty;
                return Qty;
            }
            set
            {
                m_Qty = (int?)value;
            }
        }

        public string Mult1
        {
            get
            {
                return m_Mult1;
            }
            set
            {
                m_Mult1 = value;
            }
        }

        public string Mult2
        {
            get
            {
                return m_Mult2;
            }
            set
            {
                m_Mult2 = value;
            }
        }

        public int WidthTheor
        {
            get
            {
                // Holds the UMLToMM result when loaded from XML; a value assigned here is taken as
                // already converted and is passed to mmToUML by GetXML.
                int WidthTheor = (int)m_WidthTheor;
                return WidthTheor;
            }
            set
            {
                m_WidthTheor = (int?)value;
            }
        }

        public int WidthCut
        {
            get
            {
                int WidthCut = (int)m_WidthCut;
                return WidthCut;
            }
            set
            {
                m_WidthCut = (int?)value;
            }
        }

        public int WidthPay
        {
            get
            {
                // Same unwrap as the other widths; reading before any assignment throws.
                int WidthPay = (int)m_WidthPay;
                return WidthPay;
            }
            set
            {
                m_WidthPay = (int?)value;
            }
        }

        public int LgthTheor
        {
            get
            {
                // Theoretical length; GetXML writes it under "LengthTheor", ahead of the cut and
                // pay lengths.
                int LgthTheor = (int)m_LgthTheor;
                return LgthTheor;
            }
            set
            {
                m_LgthTheor = (int?)value;
            }
        }

        public int LgthCut
        {
            get
            {
                int LgthCut = (int)m_LgthCut;
                // Cut length, converted the same way as the other lengths when read and written.
                return LgthCut;
            }
            set
            {
                m_LgthCut = (int?)value;
            }
        }

        public int LgthPay
        {
            get
            {
                // Pay length, written under "LengthPay".
                int LgthPay = (int)m_LgthPay;
                return LgthPay;
            }
            set
            {
                m_LgthPay = (int?)value;
            }
        }

        public string BarMark
        {
            get
            {
                return m_BarMark;
            }
            set
            {
                m_BarMark = value;
            }
        }

        public int BendDed
        {
            get
            {
                // Bend deduction; it travels in XML under "BCD", and BCDOverride is a separate
                // short value written without conversion.
                int BendDed = (int)m_BendDed;
                return BendDed;
            }
            set
            {
                m_BendDed = (int?)value;
            }
        }

        public short BCDOverride
        {
            get
            {
                // Short unwrap; it throws when m_BCDOverride is null, as the int properties do.
                short BCDOverride = (short)m_BCDOverride;
                return BCDOverride;
            }
            set
            {
                m_BCDOverride = (short?)value;
            }
        }

        public string FabMeshPriceClassID
        {
            get
            {
                return m_FabMeshPriceClass;
            }
            set
            {
                m_FabMeshPriceClass = value;
            }
        }

        public int NorthOvrHang
        {
            get
            {
                // The four overhang properties each map to a compass-named element
                // ("NorthOverHang" and so on) and pass through the unit conversion in both
                // directions.
                int NorthOvrHang = (int)m_NorthOvrHang;
                return NorthOvrHang;
            }
            set
            {
                m_NorthOvrHang = (int?)value;
            }
        }

        public int SouthOvrHang
        {
            get
            {
                int SouthOvrHang = (int)m_SouthOvrHang;
                return SouthOvrHang;
            }
            set
            {
                m_SouthOvrHang = (int?)value;
            }
        }

        public int EastOvrHang
        {
            get
            {
                int EastOvrHang = (int)m_EastOvrHang;
                return EastOvrHang;
            }
            set
            {
                m_EastOvrHang = (int?)value;
            }
        }

        public int WestOvrHang
        {
            get
            {
                int WestOvrHang = (int)m_WestOvrHang;
                return WestOvrHang;
            }
            set
            {
                m_WestOvrHang = (int?)value;
            }
        }

        public double Area
        {
            get
            {
                // Throws if m_Area is null; after the XML constructor it is at least 0.
                double Area = (double)m_Area;
                return Area;
            }
            set
            {
                m_Area = Conversions.ToDouble(value);
            }
        }

        public int ItemTagColor1ID
        {
            get
            {
                // The tag ID getters unwrap their int fields; any value, including 0 from an empty
                // XML element, is returned as is.
                int ItemTagColor1ID = (int)m_ItemTagColor1ID;
                return ItemTagColor1ID;
            }
            set
            {
                m_ItemTagColor1ID = (int?)value;
            }
        }

        public int ItemTagColor2ID
        {
            get
            {
                int ItemTagColor2ID = (int)m_ItemTagColor2ID;
                return ItemTagColor2ID;
            }
            set
            {
                m_ItemTagColor2ID = (int?)value;
            }
        }

        public int ItemTagShp1ID
        {
            get
            {
                int ItemTagShp1ID = (int)m_ItemTagShp1ID;
                return ItemTagShp1ID;
            }
            set
            {
                m_ItemTagShp1ID = (int?)value;
            }
        }

        public int ItemTagShp2ID
        {
            get
            {
                int ItemTagShp2ID = (int)m_ItemTagShp2ID;
                return ItemTagShp2ID;
            }
            set
            {
                m_ItemTagShp2ID = (int?)value;
            }
        }

        public int MBTagColor1ID
        {
            get
            {
                // MB tag IDs follow the same rules as the item tag IDs.
                int MBTagColor1ID = (int)m_MBTagColor1ID;
                return MBTagColor1ID;
            }
            set
            {
                m_MBTagColor1ID = (int?)value;
            }
        }

        public int MBTagColor2ID
        {
            get
            {
                int MBTagColor2ID = (int)m_MBTagColor2ID;
                return MBTagColor2ID;
            }
            set
            {
                m_MBTagColor2ID = (int?)value;
            }
        }

        public int MBTagShp1ID
        {
            get
            {
                int MBTagShp1ID = (int)m_MBTagShp1ID;
                return MBTagShp1ID;
            }
            set
            {
                m_MBTagShp1ID = (int?)value;
            }
        }

        public int MBTagShp2ID
        {
            get
            {
                int MBTagShp2ID = (int)m_MBTagShp2ID;
                return MBTagShp2ID;
            }
            set
            {
                m_MBTagShp2ID = (int?)value;
            }
        }

        public string Notes
        {
            get
            {
                return m_Notes;
            }
            set
            {
                m_Notes = value;
            }
        }

        public string Label
        {
            get
            {
                return m_Label;
            }
            set
            {
                m_Label = value;
            }
        }

        public string PlanMark
        {
            get
            {
                return m_PlanMark;
            }
            set
            {
                m_PlanMark = value;
            }
        }

        public string Sect
        {
            get
            {
                return m_Sect;
            }
            set
            {
                m_Sect = value;
            }
        }

        public string ShopMsg
        {
            get
            {
                return m_ShopMsg;
            }
            set
            {
                m_ShopMsg = value;
            }
        }

        public string FieldMsg
        {
            get
            {
                return m_FieldMsg;
            }
            set
            {
                m_FieldMsg = value;
            }
        }

        public short DirectShip
        {
            get
            {
                // Short unwrap of the DirectShip flag field; it throws when the field is null.
                short DirectShip = (short)m_DirectShip;
                return DirectShip;
            }
            set
            {
                m_DirectShip = (short?)value;
            }
        }

        public string SegID
        {
            get
            {
                return m_SegID;
            }
            set
            {
                m_SegID = value;
            }
        }

        public string SubSegID
        {
            get
            {
                return m_SubSegID;
            }
            set
            {
                m_SubSegID = value;
            }
        }

        /// <summary>
        /// Deprecated string view of the placing number. Reading turns it into decimal text, so 12
        /// reads as "12". Writing parses with ToInteger, so null stores 0 and non-numeric text
        /// throws InvalidCastException.
        /// </summary>
        [Obsolete("This method is deprecated, use PlacingCodeID instead.")]
        public string PlacingID
        {
            get
            {
                // The int cast throws if m_PlacingID is null, before any string conversion
                // happens.
                string PlacingID = Conversions.ToString((int)m_PlacingID);
                return PlacingID;
            }
            set
            {
                m_PlacingID = (int?)Conversions.ToInteger(value);
            }
        }

        /// <summary>
        /// Same logic and the same field as PlacingID, so a value set through either property reads
        /// back through both.
        /// </summary>
        public string PlacingCodeID
        {
            get
            {
                string PlacingID = Conversions.ToString((int)m_PlacingID);
                return PlacingID;
            }
            set
            {
                // Text is rounded by ToInteger's half-to-even rule, so setting "7.5" stores 8 and
                // the next read returns "8".
                m_PlacingID = (int?)Conversions.ToInteger(value);
            }
        }

        public string UserDfndDesc
        {
            get
            {
                return m_UserDfndDesc;
            }
            set
            {
                m_UserDfndDesc = value;
            }
        }

        public int BndlGroup
        {
            get
            {
                int BndlGroup = (int)m_BndlGroup;
                return BndlGroup;
            }
            set
            {
                m_BndlGroup = (int?)value;
            }
        }

        public short ExactBndlPcs
        {
            get
            {
                // Short unwrap; values set from COM must already fit in a short.
                short ExactBndlPcs = (short)m_ExactBndlPcs;
                return ExactBndlPcs;
            }
            set
            {
                m_ExactBndlPcs = (short?)value;
            }
        }

        public int MaxBndlPcs
        {
            get
            {
                // Stored as int even though ExactBndlPcs is short, so the two bundle counts have
                // different ranges.
                int MaxBndlPcs = (int)m_MaxBndlPcs;
                return MaxBndlPcs;
            }
            set
            {
                m_MaxBndlPcs = (int?)value;
            }
        }
        public int LineNum
        {
            get
            {
                // Unwraps the row number; it throws when m_LineNum is null.
                int LineNum = (int)m_LineNum;
                return LineNum;
            }
            set
            {
                m_LineNum = (int?)value;
            }
        }
        #endregion

        #region " Methods "
        /// <summary>
        /// Builds a new FABRICATED_MESH_DETAIL element with one child per field, in a fixed order.
        /// Every child is created even when its field is null; XElement.Add ignores null content,
        /// so a null field gives an empty element such as &lt;Qty /&gt;. LINQ to XML formats
        /// numeric values itself, so an Area of 12.5 is written as "12.5". The instance is not
        /// changed.
        /// </summary>
        public XElement GetXML(string LgthUOM)
        {
            XElement ValidationNode = null;
            // xRoot
            ValidationNode = new XElement(XName.Get("FABRICATED_MESH_DETAIL", ""));
            // LineNum
            {
                var withBlock = ValidationNode;
                XElement argelement = new XElement(XName.Get("LineNum", ""));
                // LineNum is added raw; an int? that holds a value is written as its number, and a
                // null one leaves the element empty.
                argelement.Add(m_LineNum);
                withBlock.Add(argelement);
            }
            // ItemID
            {
                var withBlock1 = ValidationNode;
                XElement argelement1 = new XElement(XName.Get("ItemID", ""));
                argelement1.Add(m_ItemID);
                withBlock1.Add(argelement1);
            }
            // ItemCode
            {
                var withBlock2 = ValidationNode;
                XElement argelement2 = new XElement(XName.Get("ItemCode", ""));
                argelement2.Add(m_ItemCode);
                withBlock2.Add(argelement2);
            }
            // Qty
            {
                var withBlock3 = ValidationNode;
                XElement argelement3 = new XElement(XName.Get("Qty", ""));
                argelement3.Add(m_Qty);
                withBlock3.Add(argelement3);
            }
            // Multiplier1
            {
                var withBlock4 = ValidationNode;
                // Written under "Multipler1" so the constructor's lookup finds it again.
                XElement argelement4 = new XElement(XName.Get("Multipler1", ""));
                argelement4.Add(m_Mult1);
                withBlock4.Add(argelement4);
            }
            // Multiplier2
            {
                var withBlock5 = ValidationNode;
                XElement argelement5 = new XElement(XName.Get("Multipler2", ""));
                argelement5.Add(m_Mult2);
                withBlock5.Add(argelement5);
            }
            // WidthTheor
            {
                var withBlock6 = ValidationNode;
                XElement argelement6 = new XElement(XName.Get("WidthTheor", ""));
                // Each length-like field goes through mmToUML with the caller's LgthUOM, the
                // counterpart of the UMLToMM call in the constructor. Passing the unit used at
                // load time writes the lengths back in that unit.
                argelement6.Add(welvaLix.Common.RDX.Common.mmToUML(m_WidthTheor, LgthUOM));
                withBlock6.Add(argelement6);
            }
            // WidthCut
            {
                var withBlock7 = ValidationNode;
                XElement argelement7 = new XElement(XName.Get("WidthCut", ""));
                argelement7.Add(welvaLix.Common.RDX.Common.mmToUML(m_WidthCut, LgthUOM));
                withBlock7.Add(argelement7);
            }
            // WidthPay
            {
                var withBlock8 = ValidationNode;
                XElement argelement8 = new XElement(XName.Get("WidthPay", ""));
                argelement8.Add(welvaLix.Common.RDX.Common.mmToUML(m_WidthPay, LgthUOM));
                withBlock8.Add(argelement8);
            }
            // LengthTheor
            {
                var withBlock9 = ValidationNode;
                XElement argelement9 = new XElement(XName.Get("LengthTheor", ""));
                argelement9.Add(welvaLix.Common.RDX.Common.mmToUML(m_LgthTheor, LgthUOM));
                withBlock9.Add(argelement9);
            }
            // LengthCut
            {
                var withBlock10 = ValidationNode;
                XElement argelement10 = new XElement(XName.Get("LengthCut", ""));
                argelement10.Add(welvaLix.Common.RDX.Common.mmToUML(m_LgthCut, LgthUOM));
                withBlock10.Add(argelement10);
            }
            // LengthPay
            {
                var withBlock11 = ValidationNode;
                XElement argelement11 = new XElement(XName.Get("LengthPay", ""));
                argelement11.Add(welvaLix.Common.RDX.Common.mmToUML(m_LgthPay, LgthUOM));
                withBlock11.Add(argelement11);
            }
            // BarMark
            {
                var withBlock12 = ValidationNode;
                XElement argelement12 = new XElement(XName.Get("BarMark", ""));
                argelement12.Add(m_BarMark);
                withBlock12.Add(argelement12);
            }
            // BendDed
            {
                var withBlock13 = ValidationNode;
                // The bend deduction is written under "BCD", the name the constructor reads it
                // from.
                XElement argelement13 = new XElement(XName.Get("BCD", ""));
                argelement13.Add(welvaLix.Common.RDX.Common.mmToUML(m_BendDed, LgthUOM));
                withBlock13.Add(argelement13);
            }
            // BCDOverride
            {
                var withBlock14 = ValidationNode;
                XElement argelement14 = new XElement(XName.Get("BCDOverride", ""));
                // BCDOverride is written as a raw short, without unit conversion.
                argelement14.Add(m_BCDOverride);
                withBlock14.Add(argelement14);
            }
            // FabMeshPriceClass
            {
                var withBlock15 = ValidationNode;
                XElement argelement15 = new XElement(XName.Get("FabMeshPriceClass", ""));
                argelement15.Add(m_FabMeshPriceClass);
                withBlock15.Add(argelement15);
            }
            // NorthOvrHang
            {
                var withBlock16 = ValidationNode;
                XElement argelement16 = new XElement(XName.Get("NorthOverHang", ""));
                argelement16.Add(welvaLix.Common.RDX.Common.mmToUML(m_NorthOvrHang, LgthUOM));
                withBlock16.Add(argelement16);
            }
            // SouthOvrHang
            {
                var withBlock17 = ValidationNode;
                XElement argelement17 = new XElement(XName.Get("SouthOverHang", ""));
                argelement17.Add(welvaLix.Common.RDX.Common.mmToUML(m_SouthOvrHang, LgthUOM));
                withBlock17.Add(argelement17);
            }
            // EastOvrHang
            {
                var withBlock18 = ValidationNode;
                XElement argelement18 = new XElement(XName.Get("EastOverHang", ""));
                argelement18.Add(welvaLix.Common.RDX.Common.mmToUML(m_EastOvrHang, LgthUOM));
                withBlock18.Add(argelement18);
            }
            // WestOvrHang
            {
                var withBlock19 = ValidationNode;
                XElement argelement19 = new XElement(XName.Get("WestOverHang", ""));
                argelement19.Add(welvaLix.Common.RDX.Common.mmToUML(m_WestOvrHang, LgthUOM));
                withBlock19.Add(argelement19);
            }
            // Area
            {
                var withBlock20 = ValidationNode;
                XElement argelement20 = new XElement(XName.Get("Area", ""));
                // Area is written as is, without mmToUML, matching the unconverted read in the
                // constructor.
                argelement20.Add(m_Area);
                withBlock20.Add(argelement20);
            }
            // ItemTagColor1ID
            {
                var withBlock21 = ValidationNode;
                // Tag IDs are written as numbers under names without the "ID" suffix, mirroring
                // the constructor.
                XElement argelement21 = new XElement(XName.Get("ItemTagColor1", ""));
                argelement21.Add(m_ItemTagColor1ID);
                withBlock21.Add(argelement21);
            }
            // ItemTagColor2ID
            {
                var withBlock22 = ValidationNode;
                XElement argelement22 = new XElement(XName.Get("ItemTagColor2", ""));
                argelement22.Add(m_ItemTagColor2ID);
                withBlock22.Add(argelement22);
            }
            // ItemTagShp1ID
            {
                var withBlock23 = ValidationNode;
                XElement argelement23 = new XElement(XName.Get("ItemTagShape1", ""));
                argelement23.Add(m_ItemTagShp1ID);
                withBlock23.Add(argelement23);
            }
            // ItemTagShp2ID
            {
                var withBlock24 = ValidationNode;
                XElement argelement24 = new XElement(XName.Get("ItemTagShape2", ""));
                argelement24.Add(m_ItemTagShp2ID);
                withBlock24.Add(argelement24);
            }
            // MBTagColor1ID
            {
                var withBlock25 = ValidationNode;
                XElement argelement25 = new XElement(XName.Get("MBTagColor1", ""));
                argelement25.Add(m_MBTagColor1ID);
                withBlock25.Add(argelement25);
            }
            // MBTagColor2ID
            {
                var withBlock26 = ValidationNode;
                XElement argelement26 = new XElement(XName.Get("MBTagColor2", ""));
                argelement26.Add(m_MBTagColor2ID);
                withBlock26.Add(argelement26);
            }
            // MBTagShp1ID
            {
                var withBlock27 = ValidationNode;
                XElement argelement27 = new XElement(XName.Get("MBTagShape1", ""));
                argelement27.Add(m_MBTagShp1ID);
                withBlock27.Add(argelement27);
            }
            // MBTagShp2ID
            {
                var withBlock28 = ValidationNode;
                XElement argelement28 = new XElement(XName.Get("MBTagShape2", ""));
                argelement28.Add(m_MBTagShp2ID);
                withBlock28.Add(argelement28);
            }
            // Notes
            {
                var withBlock29 = ValidationNode;
                // Notes is written under "Note", and PlanMark and Sect under "Plan" and "Section"
                // below, the same names the constructor reads.
                XElement argelement29 = new XElement(XName.Get("Note", ""));
                argelement29.Add(m_Notes);
                withBlock29.Add(argelement29);
            }
            // Label
            {
                var withBlock30 = ValidationNode;
                XElement argelement30 = new XElement(XName.Get("Label", ""));
                argelement30.Add(m_Label);
                withBlock30.Add(argelement30);
            }
            // PlanMark
            {
                var withBlock31 = ValidationNode;
                XElement argelement31 = new XElement(XName.Get("Plan", ""));
                argelement31.Add(m_PlanMark);
                withBlock31.Add(argelement31);
            }
            // Section
            {
                var withBlock32 = ValidationNode;
                XElement argelement32 = new XElement(XName.Get("Section", ""));
                argelement32.Add(m_Sect);
                withBlock32.Add(argelement32);
            }
            // ShopMsg
            {
                var withBlock33 = ValidationNode;
                XElement argelement33 = new XElement(XName.Get("ShopMessage", ""));
                argelement33.Add(m_ShopMsg);
                withBlock33.Add(argelement33);
            }
            // FieldMsg
            {
                var withBlock34 = ValidationNode;
                XElement argelement34 = new XElement(XName.Get("FieldMessage", ""));
                argelement34.Add(m_FieldMsg);
                withBlock34.Add(argelement34);
            }
            // DirectShip
            {
                var withBlock35 = ValidationNode;
                XElement argelement35 = new XElement(XName.Get("DirectShip", ""));
                // DirectShip is written as a raw short.
                argelement35.Add(m_DirectShip);
                withBlock35.Add(argelement35);
            }
            // SegID
            {
                var withBlock36 = ValidationNode;
                XElement argelement36 = new XElement(XName.Get("SegmentID", ""));
                argelement36.Add(m_SegID);
                withBlock36.Add(argelement36);
            }
            // SubSegID
            {
                var withBlock37 = ValidationNode;
                XElement argelement37 = new XElement(XName.Get("SubSegmentID", ""));
                argelement37.Add(m_SubSegID);
                withBlock37.Add(argelement37);
            }
            // PlacingID
            {
                var withBlock38 = ValidationNode;
                // Only one placing element is written, under "PlacingCodeID"; the obsolete
                // PlacingID property has no element of its own because it shares this field.
                XElement argelement38 = new XElement(XName.Get("PlacingCodeID", ""));
                argelement38.Add(m_PlacingID);
                withBlock38.Add(argelement38);
            }
            // UserDfndDesc
            {
                var withBlock39 = ValidationNode;
                XElement argelement39 = new XElement(XName.Get("UserDefinedDesc", ""));
                argelement39.Add(m_UserDfndDesc);
                withBlock39.Add(argelement39);
            }
            // BndlGroup
            {
                var withBlock40 = ValidationNode;
                XElement argelement40 = new XElement(XName.Get("BundleGroup", ""));
                argelement40.Add(m_BndlGroup);
                withBlock40.Add(argelement40);
            }
            // ExactBndlPcs
            {
                var withBlock41 = ValidationNode;
                XElement argelement41 = new XElement(XName.Get("ExactBundlePieces", ""));
                // The bundle counts are written under "ExactBundlePieces" and "PiecesPerBundle",
                // not under their property names.
                argelement41.Add(m_ExactBndlPcs);
                withBlock41.Add(argelement41);
            }
            // MaxBndlPcs
            {
                var withBlock42 = ValidationNode;
                XElement argelement42 = new XElement(XName.Get("PiecesPerBundle", ""));
                argelement42.Add(m_MaxBndlPcs);
                withBlock42.Add(argelement42);
            }
            // The returned element is newly created and has no parent, so the caller decides where
            // to attach it; each call builds a separate tree.
            return ValidationNode;
        }
        #endregion

    }
#pragma warning restore 0162
}
