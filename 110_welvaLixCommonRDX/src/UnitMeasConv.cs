/*
 * Represents one conversion factor from a unit of measure to a target unit, exposed to COM through
 * the _UnitMeasConv dispatch interface. It is filled either by setting properties or by reading
 * the TargetUnitMeasureID and ConversionFactor values of an XML element. GetXML writes those two
 * values back under a CONVERSION_FACTOR element, followed by any extra elements held in
 * NonStandardData. As a Validation subclass it uses the target unit ID as its ID and has no
 * description.
 */
using System;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using welvaLix.Common.RDX.Interfaces;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// The three GUIDs in ComClass must stay equal to the ClassId, InterfaceId and EventsId
    /// constants below.
    /// </summary>
    [Guid("81B39565-06CD-4B70-BC34-BCF43C8CFC1E")]
    [ComVisible(true)]
    [ComClass("81B39565-06CD-4B70-BC34-BCF43C8CFC1E", "B53556CD-39D5-404C-A13D-FDBC726E9593", "779C42B7-CEAD-4923-AF60-D7B035A9A33B")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable()]
    public class UnitMeasConv : Validation, UnitMeasConv._UnitMeasConv, iNonStandardData
    {
        [Guid("B53556CD-39D5-404C-A13D-FDBC726E9593")]
        [ComVisible(true)]
        public interface _UnitMeasConv
        {
            [DispId(4)]
            string TargetUnitMeasID { get; set; }

            [DispId(5)]
            double ConversionFactor { get; set; }

            [DispId(7)]
            XElement GetXML();

            [DispId(8)]
            void AddNonStandardElement(string ElementName, string Value);
        }

        public const string ClassId = "81B39565-06CD-4B70-BC34-BCF43C8CFC1E";
        public const string InterfaceId = "B53556CD-39D5-404C-A13D-FDBC726E9593";
        public const string EventsId = "779C42B7-CEAD-4923-AF60-D7B035A9A33B";
        

        private string m_TargetUnitMeasID;
        private double m_ConversionFactor;

        private NonStandardData m_NonStandardData;





        /// <summary>
        /// Both constructors create the NonStandardData, so GetXML and AddNonStandardElement can
        /// use it without a null check.
        /// </summary>
        public UnitMeasConv() => m_NonStandardData = new NonStandardData();

        public UnitMeasConv(XElement XElem, string FileName)
        {
            m_NonStandardData = new NonStandardData();

            // Adds the source file to the list inherited from Validation; the base constructor has
            // already run and created that list.
            this.FileName.Add(FileName);

            m_TargetUnitMeasID = Common.GetValue(XElem, "TargetUnitMeasureID");
            m_ConversionFactor = Conversions.ToDouble(Common.GetValue(XElem, "ConversionFactor"));
        }



        public override int StringTypeNo => (int)Common.StringTypeNos.Units;

        public override string ID { get => TargetUnitMeasID;

        set => TargetUnitMeasID = value; }

        /// <summary>
        /// Desc always reads null and ignores writes.
        /// </summary>
        public override string Desc { get => null;

        set { } }





        public string TargetUnitMeasID
        {
            get => m_TargetUnitMeasID;
            set => m_TargetUnitMeasID = value;
        }

        public double ConversionFactor
        {
            get => m_ConversionFactor;
            set => m_ConversionFactor = value;
        }

        [SpecialName]
        public NonStandardData get_NonStandardElements() => m_NonStandardData;

        /// <summary>
        /// The value should not be null, since GetXML and AddNonStandardElement call it without a
        /// check.
        /// </summary>
        [SpecialName]
        public void set_NonStandardElements(NonStandardData value) => m_NonStandardData = value;





        public XElement GetXML()
        {
            XElement el = new XElement(XName.Get("CONVERSION_FACTOR"));
            el.Add(new XElement(XName.Get("TargetUnitMeasureID"), m_TargetUnitMeasID));
            // Going through decimal writes the factor without exponent notation, so 1E-05 becomes
            // "0.00001". new decimal(double) rounds to at most 15 significant digits and throws
            // OverflowException for NaN, infinity or values beyond decimal's range. ToString uses
            // the current culture, so the decimal separator can change with locale.
            el.Add(new XElement(XName.Get("ConversionFactor"), new decimal(m_ConversionFactor).ToString()));
            el.Add(m_NonStandardData.GetXML());
            return el;
        }

        public void AddNonStandardElement(string ElementName, string Value) => m_NonStandardData.AddElement(ElementName, Value);
    }
}
