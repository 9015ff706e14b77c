/*
 * Represents a unit of measure that can be read from a UNIT_OF_MEASURE XML element, written back
 * to one, and used by COM clients through the _UnitMeasure interface. The XML constructor fills
 * the ID, the base-unit flag, the type ID and a list of UnitMeasConv children. GetXML writes the
 * same element names, followed by any extra elements kept in a NonStandardData holder. Conversion
 * factors to other units are read and changed by matching the target's UnitMeasID against each
 * conversion's TargetUnitMeasID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using welvaLix.Common.RDX.Interfaces;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// The GUID strings in these attributes repeat ClassId, InterfaceId and EventsId below, so a
    /// change to one must be made in both places.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("799A2A51-55FC-44AE-AAA2-14D6C5DBFBF1")]
    [ComVisible(true)]
    [ComClass("799A2A51-55FC-44AE-AAA2-14D6C5DBFBF1", "455886EA-5510-4B21-9E45-15F0ECE17C06", "6EDA9B91-9F68-4153-914D-215FE500C5C7")]
    [Serializable()]
    public class UnitMeasure : Validation, UnitMeasure._UnitMeasure, iNonStandardData
    {
        [Guid("455886EA-5510-4B21-9E45-15F0ECE17C06")]
        [ComVisible(true)]
        public interface _UnitMeasure
        {
            /// <summary>
            /// The DispId numbers fix the COM dispatch IDs that late-bound callers use, so existing
            /// numbers should stay as they are.
            /// </summary>
            [DispId(4)]
            string UnitMeasID { get; set; }

            [DispId(5)]
            string MeasTypeID { get; set; }

            [DispId(6)]
            bool IsBase { get; set; }

            [DispId(7)]
            float Base { get; set; }

            [DispId(8)]
            List<UnitMeasConv> UnitMeasConv { get; set; }

            [DispId(11)]
            XElement GetXML();

            [DispId(12)]
            void AddNonStandardElement(string ElementName, string Value);
        }

        public const string ClassId = "799A2A51-55FC-44AE-AAA2-14D6C5DBFBF1";
        public const string InterfaceId = "455886EA-5510-4B21-9E45-15F0ECE17C06";
        public const string EventsId = "6EDA9B91-9F68-4153-914D-215FE500C5C7";



        private string m_UnitMeasID;

        private string m_MeasTypeID;


        private bool m_IsBase;

        private float m_Base;

        private List<UnitMeasConv> m_Conversions;

        private NonStandardData m_NonStandardData;





        /// <summary>
        /// Both constructors create the conversion list and the NonStandardData holder first, so
        /// GetXML and the conversion lookups can use them without null checks.
        /// </summary>
        public UnitMeasure()
        {
            m_Conversions = new List<UnitMeasConv>();
            m_NonStandardData = new NonStandardData();
        }

        public UnitMeasure(XElement XElem, string FileName)
        {
            m_Conversions = new List<UnitMeasConv>();
            m_NonStandardData = new NonStandardData();

            m_UnitMeasID = Common.GetValue(XElem, "UnitMeasureID");


            // The IsBaseUnit element is parsed as a boolean into IsBase ("1" and "True" alike; a
            // missing element reads as false). GetXML writes IsBase back under the same name, so a
            // unit read and then written keeps the same value.
            m_IsBase = Conversions.ToBoolean(Common.GetValue(XElem, "IsBaseUnit") ?? "False");

            m_MeasTypeID = Common.GetValue(XElem, "UnitTypeID");

            // Each child of CONVERSION_FACTORS becomes one UnitMeasConv, whatever its element
            // name. If that element is missing, the sequence is empty and the list stays empty.
            // FileName is only passed on to each conversion.
            foreach (var el in XElem.Elements(XName.Get("CONVERSION_FACTORS")).Elements())
                m_Conversions.Add(new UnitMeasConv(el, FileName));
        }




        /// <summary>
        /// StringTypeNo, ID and Desc are the Validation overrides, and ID reads and writes
        /// UnitMeasID.
        /// </summary>
        public override int StringTypeNo => (int)Common.StringTypeNos.Units;

        public override string ID { get => UnitMeasID;

        set => UnitMeasID = value; }

        /// <summary>
        /// Desc always reads as null and any assignment is discarded, so a unit carries no
        /// description.
        /// </summary>
        public override string Desc { get => null;

        set { } }





        public string UnitMeasID
        {
            get => m_UnitMeasID;
            set => m_UnitMeasID = value;
        }


        public string MeasTypeID
        {
            get => m_MeasTypeID;
            set => m_MeasTypeID = value;
        }

        /// <summary>
        /// Whether this is The base unit or not.
        /// </summary>
        public bool IsBase
        {
            get => m_IsBase;
            set => m_IsBase = value;
        }

        public float Base
        {
            get => m_Base;
            set => m_Base = value;
        }


        public List<UnitMeasConv> UnitMeasConv
        {
            get => m_Conversions;
            set => m_Conversions = value;
        }

        /// <summary>
        /// Returns the factor of the first conversion whose TargetUnitMeasID equals
        /// Target.UnitMeasID without regard to case, so "KG" matches "kg". It returns -1 when
        /// nothing matches, and callers must treat -1 as "no conversion", not as a factor.
        /// </summary>
        [SpecialName] public double get_ConversionFactor(UnitMeasure Target)
        {
            UnitMeasConv conv = m_Conversions.Where(c => Strings.StrComp(c.TargetUnitMeasID, Target.UnitMeasID, CompareMethod.Text) == 0).FirstOrDefault();
            if (conv is null)
                return -1;
            else
                return conv.ConversionFactor;
        }

        /// <summary>
        /// Only updates a conversion found by the same case-insensitive match. If the target has no
        /// entry, the value is dropped and no conversion is added.
        /// </summary>
        [SpecialName] public void set_ConversionFactor(UnitMeasure Target, double value)
        {
            UnitMeasConv conv = m_Conversions.Where(c => Strings.StrComp(c.TargetUnitMeasID, Target.UnitMeasID, CompareMethod.Text) == 0).FirstOrDefault();
            if (conv is object)
                conv.ConversionFactor = value;

        }

        [SpecialName]
        public NonStandardData get_NonStandardElements() => m_NonStandardData;

        [SpecialName]
        public void set_NonStandardElements(NonStandardData value) => m_NonStandardData = value;





        private static XElement ConvToXML(UnitMeasConv Conv) => Conv.GetXML();

        /// <summary>
        /// Returns null when the list is null or empty. XElement.Add ignores null content, so
        /// GetXML then writes no CONVERSION_FACTORS element at all.
        /// </summary>
        private XElement GetConvXML()
        {
            if (!(m_Conversions is object && m_Conversions.Count > 0))
                return null;

            XElement el = new XElement(XName.Get("CONVERSION_FACTORS"));
            el.Add(m_Conversions.Select(ConvToXML));
            return el;
        }

        /// <summary>
        /// Children are written in this order: ID, base flag, type ID, conversions, then
        /// non-standard elements. The names used are the ones the XML constructor reads.
        /// </summary>
        public XElement GetXML()
        {
            XElement el = new XElement(XName.Get("UNIT_OF_MEASURE"));
            el.Add(new XElement(XName.Get("UnitMeasureID"), m_UnitMeasID));
            // IsBase is written under IsBaseUnit so that it matches the element the XML constructor
            // reads.
            el.Add(new XElement(XName.Get("IsBaseUnit"), m_IsBase));
            el.Add(new XElement(XName.Get("UnitTypeID"), m_MeasTypeID));
            el.Add(GetConvXML());
            el.Add(m_NonStandardData.GetXML());
            return el;
        }

        /// <summary>
        /// Elements added here are written at the end of the GetXML output through
        /// m_NonStandardData.GetXML.
        /// </summary>
        public void AddNonStandardElement(string ElementName, string Value) => m_NonStandardData.AddElement(ElementName, Value);
    }
}
