/*
 * Holds one inventory item record and converts it between an XML element and typed properties. The
 * XML constructor reads the nested unit-of-measure list first and then the scalar fields. Each
 * unit role (price, inventory, sales, billing, takeoff, purchase, other, tag and PCS units) is
 * stored as a reference to an entry of that list. Conversion-factor properties pair a role unit
 * with the inventory unit and call the unit's own factor accessors. GetXML writes everything back
 * out under INVENTORY_ITEM, using the same element names the constructor reads, and appends any
 * non-standard elements collected along the way.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// Exposed to COM through the _Item dispatch interface; ClassInterfaceType.None stops an
    /// automatic class interface, so late-bound clients see only _Item's members. The three GUIDs
    /// in ComClass match the ClassId, InterfaceId and EventsId constants below.
    /// </summary>
    [Serializable]
    [Guid("8C51FE2A-7423-4665-9E60-ECABE11F0CDD")]
    [ComClass("8C51FE2A-7423-4665-9E60-ECABE11F0CDD",
                "44EE7735-471E-474f-9CAC-DD9CDABFE16C",
                "55FD273F-8C19-43ca-B8C0-7431D91CEF71")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Item : Validation, Item._Item, welvaLix.Common.RDX.Interfaces.iNonStandardData
    {
        /// <summary>
        /// These strings must stay identical to the GUIDs in the Guid and ComClass attributes and
        /// on the _Item interface, or registered COM clients will no longer resolve the class.
        /// </summary>
        public const string ClassId = "8C51FE2A-7423-4665-9E60-ECABE11F0CDD";
        public const string InterfaceId = "44EE7735-471E-474f-9CAC-DD9CDABFE16C";
        public const string EventsId = "55FD273F-8C19-43ca-B8C0-7431D91CEF71";

        // Item properties
        private string m_ItemID;
        private string m_ItemCode;
        private string m_ShortDesc;
        private string m_LongDesc;
        /// <summary>
        /// Created on demand by the ItemClassID setter; the default constructor leaves it null, and
        /// GetXML and the ItemClassID getter dereference it.
        /// </summary>
        private ItemClass m_ItemClass;
        private UnitMeasure m_PriceUM;
        private UnitMeasure m_IUM;
        private string m_ItemCatID;
        private string m_EstItemID;
        private string m_SecondaryID;
        /// <summary>
        /// The nullable numeric fields are null after the default constructor, and their
        /// non-nullable property getters read .Value, so reading one before assigning it throws
        /// InvalidOperationException.
        /// </summary>
        private short? m_AccumFlag;
        private UnitMeasure m_SlsUM;
        private UnitMeasure m_BUM;
        private UnitMeasure m_TUM;
        private UnitMeasure m_PurUM;
        private UnitMeasure m_OtherUM;
        private string m_Placing;
        private double? m_WgtIUM;
        private UnitMeasure m_ProdTagUM;
        private int? m_UnitsPerProdTag;
        private UnitMeasure m_InvTagUM;
        private int? m_UnitsPerInvTag;
        private double? m_LapPct;
        private string m_MatTypeID;
        private string m_BarSzID;
        private string m_StdUnitID;
        private string m_BldgCodeID;
        private string m_BldgCodeVerID;
        private short? m_CoilFlag;
        private string m_CountryID;
        private string m_CtgID;
        private string m_GrdID;
        private double? m_WgtPerLgth;
        private UnitMeasure m_PCSUM;
        /// <summary>
        /// Every unit role field below points into this list, because the role setters search it by
        /// UnitMeasID rather than storing the object they are given.
        /// </summary>
        private List<UnitMeasure> m_Units;
        private NonStandardData m_NonStandardData;

        // Constructor
        public Item()
        {
            // Both collections start empty so that AddNonStandardElement, the unit lookups and
            // GetXML can run on an item built in code without null checks.
            m_Units = new List<UnitMeasure>();
            m_NonStandardData = new NonStandardData();
        }

        // Constructor from XElement
        public Item(XElement XElem, string FileName)
        {
            m_Units = new List<UnitMeasure>();
            m_NonStandardData = new NonStandardData();

            // FileName is a collection inherited from Validation; the source file name is recorded
            // there, and each UnitMeasure built below receives the same name.
            this.FileName.Add(FileName);

            // Units must be loaded before any of the *UMID setters below run, since each setter
            // looks its ID up in m_Units; in the reverse order every lookup would find an empty
            // list and leave the role null.
            foreach (XElement U in XElem.Elements("UNITS_OF_MEASURE").Elements())
            {
                m_Units.Add(new UnitMeasure(U, FileName));
            }

            // ItemCode and the PCS unit are not read from the element, so after loading they stay
            // null until set; ItemClassID is routed through its setter, which creates the
            // ItemClass object.
            m_ItemID = Common.GetValue(XElem, "ItemID");
            m_ShortDesc = Common.GetValue(XElem, "ItemShortDesc");
            m_LongDesc = Common.GetValue(XElem, "ItemLongDesc");
            ItemClassID = Common.GetValue(XElem, "ItemClassID");
            PriceUnitMeasID = Common.GetValue(XElem, "PriceUM");
            IUMID = Common.GetValue(XElem, "InventoryUM");
            m_ItemCatID = Common.GetValue(XElem, "ItemCategoryID");
            m_EstItemID = Common.GetValue(XElem, "EstimateItemID");
            m_SecondaryID = Common.GetValue(XElem, "SecondaryID");
            // The VB conversion helpers throw InvalidCastException on text that is not numeric and
            // OverflowException on out-of-range values (for example 40000 for a short), either of
            // which aborts construction of the item.
            m_AccumFlag = Microsoft.VisualBasic.CompilerServices.Conversions.ToShort(Common.GetValue(XElem, "Accumulate"));
            SlsUMID = Common.GetValue(XElem, "SalesUM");
            BUMID = Common.GetValue(XElem, "BillingUM");
            TUMID = Common.GetValue(XElem, "TakeoffUM");
            PurchUnitMeasID = Common.GetValue(XElem, "PurchaseUM");
            OtherUMID = Common.GetValue(XElem, "OtherUM");
            m_Placing = Common.GetValue(XElem, "Placing");
            // Assigned through the nullable WgtIUM property; GetXML later passes this value
            // through Common.kgToUML with the caller's weight unit.
            WgtIUM = Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(Common.GetValue(XElem, "WeightPerInventoryUM"));
            ProdTagUMID = Common.GetValue(XElem, "ProductionTagUM");
            m_UnitsPerProdTag = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Common.GetValue(XElem, "UnitsPerProductionTag"));
            InvTagUMID = Common.GetValue(XElem, "InventoryTagUM");
            m_UnitsPerInvTag = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(Common.GetValue(XElem, "UnitsPerInventoryTag"));
            m_LapPct = Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(Common.GetValue(XElem, "LapPercent"));
            m_MatTypeID = Common.GetValue(XElem, "MaterialTypeID");
            m_BarSzID = Common.GetValue(XElem, "BarSize");
            m_StdUnitID = Common.GetValue(XElem, "SizeUM");
            m_BldgCodeID = Common.GetValue(XElem, "BuildingCodeID");
            m_BldgCodeVerID = Common.GetValue(XElem, "BuildingCodeVersion");
            m_CoilFlag = Microsoft.VisualBasic.CompilerServices.Conversions.ToShort(Common.GetValue(XElem, "Coil"));
            m_CountryID = Common.GetValue(XElem, "CountryID");
            m_CtgID = Common.GetValue(XElem, "CoatingID");
            m_GrdID = Common.GetValue(XElem, "GradeID");
            m_WgtPerLgth = Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(Common.GetValue(XElem, "WeightPerLength"));
        }

        // Validation members
        public override int StringTypeNo { get
        {
            // The base class sees a fixed type number for every Item; the value is returned
            // unchanged and not computed.
            return 591;
        } }

        /// <summary>
        /// Lets Validation work with the generic ID and description, which map straight onto ItemID
        /// here and ShortDesc below.
        /// </summary>
        public override string ID { get
        {
            return ItemID;
        }

        set
        {
            ItemID = value;
        } }

        public override string Desc { get
        {
            return ShortDesc;
        }

        set
        {
            ShortDesc = value;
        } }

        public string ItemID
        {
            get { return m_ItemID; }
            set { m_ItemID = value; }
        }

        public string ItemCode
        {
            get { return m_ItemCode; }
            set { m_ItemCode = value; }
        }

        public string ShortDesc
        {
            get { return m_ShortDesc; }
            set { m_ShortDesc = value; }
        }

        public string LongDesc
        {
            get { return m_LongDesc; }
            set { m_LongDesc = value; }
        }

        /// <summary>
        /// The getter has no null guard, so it needs either this setter or the ItemClass property
        /// to have run first; the setter keeps any existing ItemClass object and overwrites only
        /// its ID.
        /// </summary>
        public string ItemClassID
        {
            get { return m_ItemClass.ItemClassID; }
            set
            {
                if (m_ItemClass == null) m_ItemClass = new ItemClass();
                m_ItemClass.ItemClassID = value;
            }
        }

        /// <summary>
        /// The try/catch makes the getter return null instead of throwing when no price unit is
        /// resolved, which is also what GetXML writes as an empty PriceUM element. The same pattern
        /// repeats for every *UMID property.
        /// </summary>
        public string PriceUnitMeasID
        {
            get
            {
                try { return m_PriceUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                // Operators.CompareString with textCompare false is a binary, case-sensitive
                // comparison that treats null and empty string as equal. The first matching unit
                // wins, and no match stores null. Example: with units "FT" and "LB", assigning
                // "LB" selects the second entry; assigning "lb" clears the price unit.
                m_PriceUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        /// <summary>
        /// The try/catch around a plain field read never changes the result; the getter returns the
        /// stored list entry or null.
        /// </summary>
        public UnitMeasure PriceUnitMeas
        {
            get
            {
                try { return m_PriceUM; }
                catch { return null; }
            }
            set
            {
                // Stores the entry from m_Units whose ID equals the argument's, not the argument
                // itself, so a unit that is not in the list yields null. A null argument throws
                // NullReferenceException inside the lambda once m_Units has any entry. Every
                // UnitMeasure-typed role setter behaves the same way.
                m_PriceUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        public string IUMID
        {
            get
            {
                try { return m_IUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                m_IUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        public UnitMeasure IUM
        {
            get
            {
                try { return m_IUM; }
                catch { return null; }
            }
            set
            {
                m_IUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        public string ItemCatID
        {
            get { return m_ItemCatID; }
            set { m_ItemCatID = value; }
        }

        public string EstItemID
        {
            get { return m_EstItemID; }
            set { m_EstItemID = value; }
        }

        public string SecondaryID
        {
            get { return m_SecondaryID; }
            set { m_SecondaryID = value; }
        }

        /// <summary>
        /// Returns 0 after loading from XML. On an item built with the default constructor it
        /// throws until a value is assigned, because .Value is read from a null field.
        /// </summary>
        public short AccumFlag
        {
            get
            {
                short AccumFlag_Value = m_AccumFlag.Value;
                return AccumFlag_Value;
            }
            set { m_AccumFlag = value; }
        }

        public string SlsUMID
        {
            get
            {
                try { return m_SlsUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                m_SlsUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        public UnitMeasure SlsUM
        {
            get
            {
                try { return m_SlsUM; }
                catch { return null; }
            }
            set
            {
                m_SlsUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        /// <summary>
        /// Asks the sales unit for its factor with respect to the inventory unit; SlsUMCnvrt
        /// further down calls the same accessor the other way round. Neither field is null-checked,
        /// so both roles must be resolved first or a NullReferenceException results. The BUM, TUM
        /// and Other versions follow the same rules.
        /// </summary>
        public double CnvrtSlsUMToIUM
        {
            get { return m_SlsUM.get_ConversionFactor(m_IUM); }
            set { m_SlsUM.set_ConversionFactor(m_IUM, value); }
        }

        public string BUMID
        {
            get
            {
                try { return m_BUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                m_BUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        public UnitMeasure BUM
        {
            get
            {
                try { return m_BUM; }
                catch { return null; }
            }
            set
            {
                m_BUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        public double CnvrtBUMToIUM
        {
            get { return m_BUM.get_ConversionFactor(m_IUM); }
            set { m_BUM.set_ConversionFactor(m_IUM, value); }
        }

        public string TUMID
        {
            get
            {
                try { return m_TUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                m_TUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        public UnitMeasure TUM
        {
            get
            {
                try { return m_TUM; }
                catch { return null; }
            }
            set
            {
                m_TUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        public double CnvrtTUMToIUM
        {
            get { return m_TUM.get_ConversionFactor(m_IUM); }
            set { m_TUM.set_ConversionFactor(m_IUM, value); }
        }

        public string PurchUnitMeasID
        {
            get
            {
                try { return m_PurUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                m_PurUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        public UnitMeasure PurchUnitMeas
        {
            get
            {
                try { return m_PurUM; }
                catch { return null; }
            }
            set
            {
                m_PurUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same purchase-to-inventory factor, but exposed as text: the getter formats the double
        /// with the VB string conversion, and the setter parses the text, throwing
        /// InvalidCastException on text that is not numeric.
        /// </summary>
        public string CnvrtPurUMToIUMID
        {
            get
            {
                return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(m_PurUM.get_ConversionFactor(m_IUM));
            }
            set
            {
                m_PurUM.set_ConversionFactor(m_IUM, Microsoft.VisualBasic.CompilerServices.Conversions.ToDouble(value));
            }
        }

        public string OtherUMID
        {
            get
            {
                try { return m_OtherUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                m_OtherUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        public UnitMeasure OtherUM
        {
            get
            {
                try { return m_OtherUM; }
                catch { return null; }
            }
            set
            {
                m_OtherUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        public double CnvrtOtherUMToIUM
        {
            get { return m_OtherUM.get_ConversionFactor(m_IUM); }
            set { m_OtherUM.set_ConversionFactor(m_IUM, value); }
        }

        /// <summary>
        /// There is no PCS element in the XML constructor, so m_PCSUM is null until PCSUMID or
        /// PCSUM is set; both it and the inventory unit must be resolved before this is used.
        /// </summary>
        public double CnvrtPCSToIUM
        {
            get { return m_PCSUM.get_ConversionFactor(m_IUM); }
            set { m_PCSUM.set_ConversionFactor(m_IUM, value); }
        }

        public string Placing
        {
            get { return m_Placing; }
            set { m_Placing = value; }
        }

        /// <summary>
        /// Unlike the other numeric fields, this one is exposed as nullable, so reading it never
        /// throws and null is passed through to GetXML unchanged.
        /// </summary>
        public double? WgtIUM
        {
            get { return m_WgtIUM; }
            set { m_WgtIUM = value; }
        }

        public string ProdTagUMID
        {
            get
            {
                try { return m_ProdTagUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                m_ProdTagUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        public UnitMeasure ProdTagUM
        {
            get
            {
                try { return m_ProdTagUM; }
                catch { return null; }
            }
            set
            {
                m_ProdTagUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        public int UnitsPerProdTag
        {
            get
            {
                int UnitsPerProdTag_Value = m_UnitsPerProdTag.Value;
                return UnitsPerProdTag_Value;
            }
            set { m_UnitsPerProdTag = value; }
        }

        public string InvTagUMID
        {
            get
            {
                try { return m_InvTagUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                m_InvTagUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        public UnitMeasure InvTagUM
        {
            get
            {
                try { return m_InvTagUM; }
                catch { return null; }
            }
            set
            {
                m_InvTagUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        public int UnitsPerInvTag
        {
            get
            {
                int UnitsPerInvTag_Value = m_UnitsPerInvTag.Value;
                return UnitsPerInvTag_Value;
            }
            set { m_UnitsPerInvTag = value; }
        }

        public double LapPct
        {
            get
            {
                double LapPct_Value = m_LapPct.Value;
                return LapPct_Value;
            }
            set { m_LapPct = value; }
        }

        public string MatTypeID
        {
            get { return m_MatTypeID; }
            set { m_MatTypeID = value; }
        }

        public string BarSzID
        {
            get { return m_BarSzID; }
            set { m_BarSzID = value; }
        }

        public string StdUnitID
        {
            get { return m_StdUnitID; }
            set { m_StdUnitID = value; }
        }

        public string BldgCodeID
        {
            get { return m_BldgCodeID; }
            set { m_BldgCodeID = value; }
        }

        public string BldgCodeVerID
        {
            get { return m_BldgCodeVerID; }
            set { m_BldgCodeVerID = value; }
        }

        public short CoilFlag
        {
            get
            {
                short CoilFlag_Value = m_CoilFlag.Value;
                return CoilFlag_Value;
            }
            set { m_CoilFlag = value; }
        }

        public string CountryID
        {
            get { return m_CountryID; }
            set { m_CountryID = value; }
        }

        public string CtgID
        {
            get { return m_CtgID; }
            set { m_CtgID = value; }
        }

        public string GrdID
        {
            get { return m_GrdID; }
            set { m_GrdID = value; }
        }

        public double WgtPerLgth
        {
            get
            {
                double WgtPerLgth_Value = m_WgtPerLgth.Value;
                return WgtPerLgth_Value;
            }
            set { m_WgtPerLgth = value; }
        }

        /// <summary>
        /// The reverse pairing of CnvrtSlsUMToIUM: the inventory unit is asked for its factor
        /// relative to the sales unit. BUMCnvrt, TUMCnvrt and OUMCnvrt below mirror the other
        /// ...ToIUM properties in the same way.
        /// </summary>
        public double SlsUMCnvrt
        {
            get { return m_IUM.get_ConversionFactor(m_SlsUM); }
            set { m_IUM.set_ConversionFactor(m_SlsUM, value); }
        }

        public double BUMCnvrt
        {
            get { return m_IUM.get_ConversionFactor(m_BUM); }
            set { m_IUM.set_ConversionFactor(m_BUM, value); }
        }

        public double TUMCnvrt
        {
            get { return m_IUM.get_ConversionFactor(m_TUM); }
            set { m_IUM.set_ConversionFactor(m_TUM, value); }
        }

        public double OUMCnvrt
        {
            get { return m_IUM.get_ConversionFactor(m_OtherUM); }
            set { m_IUM.set_ConversionFactor(m_OtherUM, value); }
        }

        /// <summary>
        /// Resolved from m_Units like the other roles, and needed by CnvrtPCSToIUM.
        /// </summary>
        public string PCSUMID
        {
            get
            {
                try { return m_PCSUM.UnitMeasID; }
                catch { return null; }
            }
            set
            {
                m_PCSUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value, false) == 0).FirstOrDefault();
            }
        }

        public UnitMeasure PCSUM
        {
            get
            {
                try { return m_PCSUM; }
                catch { return null; }
            }
            set
            {
                m_PCSUM = m_Units.Where(um => Operators.CompareString(um.UnitMeasID, value.UnitMeasID, false) == 0).FirstOrDefault();
            }
        }

        /// <summary>
        /// Replacing the object here also changes what ItemClassID returns and what GetXML embeds;
        /// assigning null makes both of them throw.
        /// </summary>
        public ItemClass ItemClass
        {
            get { return m_ItemClass; }
            set { m_ItemClass = value; }
        }

        /// <summary>
        /// Assigning a new list does not re-resolve the role fields, which keep pointing at entries
        /// of the old list, while later *UMID setters search the new one; set Units before
        /// assigning the roles.
        /// </summary>
        public List<UnitMeasure> Units
        {
            get { return m_Units; }
            set { m_Units = value; }
        }

        /// <summary>
        /// The get_/set_ pair exposes the shared NonStandardData store; assigning null would make
        /// AddNonStandardElement and GetXML throw.
        /// </summary>
        public NonStandardData get_NonStandardElements()
        {
            return m_NonStandardData;
        }

        public void set_NonStandardElements(NonStandardData value)
        {
            m_NonStandardData = value;
        }

        /// <summary>
        /// Builds a new element on each call in a fixed order: the unit list, the item class
        /// element, then one child per field, then the non-standard data. m_ItemClass must be
        /// non-null. wgtUOM is used only for the two weight fields.
        /// </summary>
        public XElement GetXML(string wgtUOM)
        {
            XElement X = new XElement(XName.Get("INVENTORY_ITEM"));

            // GetUnitXML returns null when there are no units, and XElement.Add ignores null
            // content, so no UNITS_OF_MEASURE element is written in that case.
            X.Add(GetUnitXML());
            X.Add(m_ItemClass.GetXML());
            X.Add(new XElement(XName.Get("ItemID"), m_ItemID));
            X.Add(new XElement(XName.Get("ItemCode"), m_ItemCode));
            X.Add(new XElement(XName.Get("ItemShortDesc"), m_ShortDesc));
            X.Add(new XElement(XName.Get("ItemLongDesc"), m_LongDesc));
            // Role and class fields are written through their ID properties, so an unresolved role
            // becomes an empty element and not an exception.
            X.Add(new XElement(XName.Get("ItemClassID"), ItemClassID));
            X.Add(new XElement(XName.Get("PriceUM"), PriceUnitMeasID));
            X.Add(new XElement(XName.Get("InventoryUM"), IUMID));
            X.Add(new XElement(XName.Get("ItemCategoryID"), m_ItemCatID));
            X.Add(new XElement(XName.Get("EstimateItemID"), m_EstItemID));
            X.Add(new XElement(XName.Get("SecondaryID"), m_SecondaryID));
            // A null nullable value produces an empty element; a set value is formatted by LINQ to
            // XML with invariant culture, for example LapPct 12.5 becomes 12.5 regardless of the
            // thread's culture.
            X.Add(new XElement(XName.Get("Accumulate"), m_AccumFlag));
            X.Add(new XElement(XName.Get("SalesUM"), SlsUMID));
            X.Add(new XElement(XName.Get("BillingUM"), BUMID));
            X.Add(new XElement(XName.Get("TakeoffUM"), TUMID));
            X.Add(new XElement(XName.Get("PurchaseUM"), PurchUnitMeasID));
            X.Add(new XElement(XName.Get("OtherUM"), OtherUMID));
            X.Add(new XElement(XName.Get("Placing"), m_Placing));
            X.Add(new XElement(XName.Get("WeightPerInventoryUM"), Common.kgToUML(m_WgtIUM, wgtUOM)));
            X.Add(new XElement(XName.Get("ProductionTagUM"), ProdTagUMID));
            X.Add(new XElement(XName.Get("UnitsPerProductionTag"), m_UnitsPerProdTag));
            X.Add(new XElement(XName.Get("InventoryTagUM"), InvTagUMID));
            X.Add(new XElement(XName.Get("UnitsPerInventoryTag"), m_UnitsPerInvTag));
            X.Add(new XElement(XName.Get("LapPercent"), m_LapPct));
            X.Add(new XElement(XName.Get("MaterialTypeID"), m_MatTypeID));
            X.Add(new XElement(XName.Get("BarSize"), m_BarSzID));
            X.Add(new XElement(XName.Get("SizeUM"), m_StdUnitID));
            X.Add(new XElement(XName.Get("BuildingCodeID"), m_BldgCodeID));
            X.Add(new XElement(XName.Get("BuildingCodeVersion"), m_BldgCodeVerID));
            X.Add(new XElement(XName.Get("Coil"), m_CoilFlag));
            X.Add(new XElement(XName.Get("CountryID"), m_CountryID));
            X.Add(new XElement(XName.Get("CoatingID"), m_CtgID));
            X.Add(new XElement(XName.Get("GradeID"), m_GrdID));
            X.Add(new XElement(XName.Get("WeightPerLength"), Common.kgToUML(m_WgtPerLgth, wgtUOM)));
            // Written last, so any extra elements follow all of the standard fields inside
            // INVENTORY_ITEM.
            X.Add(m_NonStandardData.GetXML());

            return X;
        }

        /// <summary>
        /// Forwards the name and value to the shared NonStandardData store, which GetXML appends at
        /// the end of the item's element.
        /// </summary>
        public void AddNonStandardElement(string ElementName, string Value)
        {
            m_NonStandardData.AddElement(ElementName, Value);
        }

        /// <summary>
        /// The two explicit interface versions both forward here, so COM callers and
        /// iNonStandardData callers add to the same store as direct callers.
        /// </summary>
        void _Item.AddNonStandardElement(string ElementName, string Value)
        {
            AddNonStandardElement(ElementName, Value);
        }

        void Interfaces.iNonStandardData.AddNonStandardElement(string ElementName, string Value)
        {
            AddNonStandardElement(ElementName, Value);
        }

        /// <summary>
        /// Returns null rather than an empty wrapper when the list is null or empty, which lets
        /// GetXML leave the block out.
        /// </summary>
        private XElement GetUnitXML()
        {
            if (m_Units != null && m_Units.Count > 0)
            {
                XElement X = new XElement(XName.Get("UNITS_OF_MEASURE"));

                // Each unit serialises itself; the LINQ projection is enumerated when Add copies
                // its items into the wrapper.
                X.Add(m_Units.Select(Unit => Unit.GetXML()));
                return X;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The dispatch interface COM clients bind to; its GUID must equal InterfaceId and the
        /// ComClass interface ID.
        /// </summary>
        [Guid("44EE7735-471E-474f-9CAC-DD9CDABFE16C")]
        [ComVisible(true)]
        public interface _Item
        {
            /// <summary>
            /// Late-bound clients call members by these DispIds, so renumbering or reusing one
            /// changes what existing callers invoke; 60 is unassigned and GetXML and
            /// AddNonStandardElement use 61 and 62.
            /// </summary>
            [DispId(4)]
            string ItemID { [DispId(4)] get; [DispId(4)] set; }

            [DispId(5)]
            string ItemCode { [DispId(5)] get; [DispId(5)] set; }

            [DispId(6)]
            string ShortDesc { [DispId(6)] get; [DispId(6)] set; }

            [DispId(7)]
            string LongDesc { [DispId(7)] get; [DispId(7)] set; }

            [DispId(8)]
            string ItemClassID { [DispId(8)] get; [DispId(8)] set; }

            [DispId(9)]
            string PriceUnitMeasID { [DispId(9)] get; [DispId(9)] set; }

            [DispId(10)]
            UnitMeasure PriceUnitMeas { [DispId(10)] get; [DispId(10)] set; }

            [DispId(11)]
            string IUMID { [DispId(11)] get; [DispId(11)] set; }

            [DispId(12)]
            UnitMeasure IUM { [DispId(12)] get; [DispId(12)] set; }

            [DispId(13)]
            string ItemCatID { [DispId(13)] get; [DispId(13)] set; }

            [DispId(14)]
            string EstItemID { [DispId(14)] get; [DispId(14)] set; }

            [DispId(15)]
            string SecondaryID { [DispId(15)] get; [DispId(15)] set; }

            [DispId(16)]
            short AccumFlag { [DispId(16)] get; [DispId(16)] set; }

            [DispId(17)]
            string SlsUMID { [DispId(17)] get; [DispId(17)] set; }

            [DispId(18)]
            UnitMeasure SlsUM { [DispId(18)] get; [DispId(18)] set; }

            [DispId(19)]
            double CnvrtSlsUMToIUM { [DispId(19)] get; [DispId(19)] set; }

            [DispId(20)]
            string BUMID { [DispId(20)] get; [DispId(20)] set; }

            [DispId(21)]
            UnitMeasure BUM { [DispId(21)] get; [DispId(21)] set; }

            [DispId(22)]
            double CnvrtBUMToIUM { [DispId(22)] get; [DispId(22)] set; }

            [DispId(23)]
            string TUMID { [DispId(23)] get; [DispId(23)] set; }

            [DispId(24)]
            UnitMeasure TUM { [DispId(24)] get; [DispId(24)] set; }

            [DispId(25)]
            double CnvrtTUMToIUM { [DispId(25)] get; [DispId(25)] set; }

            [DispId(26)]
            string PurchUnitMeasID { [DispId(26)] get; [DispId(26)] set; }

            [DispId(27)]
            UnitMeasure PurchUnitMeas { [DispId(27)] get; [DispId(27)] set; }

            [DispId(28)]
            string CnvrtPurUMToIUMID { [DispId(28)] get; [DispId(28)] set; }

            [DispId(29)]
            string OtherUMID { [DispId(29)] get; [DispId(29)] set; }

            [DispId(30)]
            UnitMeasure OtherUM { [DispId(30)] get; [DispId(30)] set; }

            [DispId(31)]
            double CnvrtOtherUMToIUM { [DispId(31)] get; [DispId(31)] set; }

            [DispId(32)]
            double CnvrtPCSToIUM { [DispId(32)] get; [DispId(32)] set; }

            [DispId(33)]
            string Placing { [DispId(33)] get; [DispId(33)] set; }

            [DispId(34)]
            double? WgtIUM { [DispId(34)] get; [DispId(34)] set; }

            [DispId(35)]
            string ProdTagUMID { [DispId(35)] get; [DispId(35)] set; }

            [DispId(36)]
            UnitMeasure ProdTagUM { [DispId(36)] get; [DispId(36)] set; }

            [DispId(37)]
            int UnitsPerProdTag { [DispId(37)] get; [DispId(37)] set; }

            [DispId(38)]
            string InvTagUMID { [DispId(38)] get; [DispId(38)] set; }

            [DispId(39)]
            UnitMeasure InvTagUM { [DispId(39)] get; [DispId(39)] set; }

            [DispId(40)]
            int UnitsPerInvTag { [DispId(40)] get; [DispId(40)] set; }

            [DispId(41)]
            double LapPct { [DispId(41)] get; [DispId(41)] set; }

            [DispId(42)]
            string MatTypeID { [DispId(42)] get; [DispId(42)] set; }

            [DispId(43)]
            string BarSzID { [DispId(43)] get; [DispId(43)] set; }

            [DispId(44)]
            string StdUnitID { [DispId(44)] get; [DispId(44)] set; }

            [DispId(45)]
            string BldgCodeID { [DispId(45)] get; [DispId(45)] set; }

            [DispId(46)]
            string BldgCodeVerID { [DispId(46)] get; [DispId(46)] set; }

            [DispId(47)]
            short CoilFlag { [DispId(47)] get; [DispId(47)] set; }

            [DispId(48)]
            string CountryID { [DispId(48)] get; [DispId(48)] set; }

            [DispId(49)]
            string CtgID { [DispId(49)] get; [DispId(49)] set; }

            [DispId(50)]
            string GrdID { [DispId(50)] get; [DispId(50)] set; }

            [DispId(51)]
            double WgtPerLgth { [DispId(51)] get; [DispId(51)] set; }

            [DispId(52)]
            double SlsUMCnvrt { [DispId(52)] get; [DispId(52)] set; }

            [DispId(53)]
            double BUMCnvrt { [DispId(53)] get; [DispId(53)] set; }

            [DispId(54)]
            double TUMCnvrt { [DispId(54)] get; [DispId(54)] set; }

            [DispId(55)]
            double OUMCnvrt { [DispId(55)] get; [DispId(55)] set; }

            [DispId(56)]
            string PCSUMID { [DispId(56)] get; [DispId(56)] set; }

            [DispId(57)]
            UnitMeasure PCSUM { [DispId(57)] get; [DispId(57)] set; }

            [DispId(58)]
            ItemClass ItemClass { [DispId(58)] get; [DispId(58)] set; }

            /// <summary>
            /// Returns the live list, so a client that changes it also changes what the role
            /// setters search and what GetXML writes.
            /// </summary>
            [DispId(59)]
            List<UnitMeasure> Units { [DispId(59)] get; [DispId(59)] set; }

            /// <summary>
            /// The weight-unit argument is passed straight through to Item.GetXML.
            /// </summary>
            [DispId(61)]
            XElement GetXML(string wgtUOM);

            [DispId(62)]
            void AddNonStandardElement(string ElementName, string Value);
        }
    }
}
