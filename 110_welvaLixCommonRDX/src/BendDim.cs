using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// Individual bend dimensions for a given bent rebar item.
    /// </summary>
    [Serializable, Guid("A6521196-0C20-4729-9EE5-083B4E0BDD73"), ComClass("A6521196-0C20-4729-9EE5-083B4E0BDD73", "60127841-A592-4651-B7EA-C4A2CE374530", "0D40D705-3895-4d3f-A2C3-9BE8B7A108C2"), ClassInterface(ClassInterfaceType.None)]
    public class BendDim: BendDim._BendDim
    {
        // Guids
        public const string ClassId = "A6521196-0C20-4729-9EE5-083B4E0BDD73";
        /// <summary>
        /// The constant values must match the ComClass and Guid attributes above, because COM
        /// clients bind by these identifiers.
        /// </summary>
        public const string InterfaceId = "60127841-A592-4651-B7EA-C4A2CE374530";
        public const string EventsId = "0D40D705-3895-4d3f-A2C3-9BE8B7A108C2";

        // Member Variables
        private string m_DimName;
        private int? m_DimLgth;
        private short? m_CritDim;
        private int? m_SeqNo;
        private short? m_Calc;
        private string m_KeyIn;

        // Constructors

        /// <summary>
        /// Default constructor for this object - SHOULD NEVER BE USED EXCEPT FOR COM!
        /// </summary>
        public BendDim()
        {
            object obj = this;
            Common.Init(ref obj);
        }
        /// <summary>
        /// Takes an XElement and parses everything within its children to create this object.
        /// </summary>
        /// <param name="XElem">XElement from which to create this object.</param>
        /// <param name="LgthUOM">C = Centimetres, F = Feet, IM = InchesMilimetres, I = Inches</param>
        public BendDim(XElement XElem, string LgthUOM)
        {
            object obj = this;
            Common.Init(ref obj);

            m_DimName = Common.GetValue(XElem, "DimName");
            string dimLength = Common.GetValue(XElem, "DimLength");
            // The length is read in the unit named by LgthUOM and stored internally in
            // millimetres. GetXML converts it back to whatever unit it is given.
            m_DimLgth = Common.UMLToMM(ref dimLength, LgthUOM);
            // These numeric fields are converted with the Visual Basic conversion rules, so text
            // that does not convert makes the constructor throw.
            m_CritDim = Conversions.ToShort(Common.GetValue(XElem, "CriticalDim"));
            m_SeqNo = Conversions.ToInteger(Common.GetValue(XElem, "SeqNo"));
            m_Calc = Conversions.ToShort(Common.GetValue(XElem, "Calculate"));
            m_KeyIn = Common.GetValue(XElem, "KeyIn");
        }

        // Properties
        /// <summary>
        /// Gets/Sets the name of the bending dimension.
        /// </summary>
        public string DimName
        {
            get { return (string)m_DimName; }
            set { m_DimName = value; }
        }
        /// <summary>
        /// Gets/Sets the length for this dimension in millimetres.
        /// </summary>
        public int DimLgth
        {
            // Casting the nullable field throws InvalidOperationException when no length has been
            // set. The same rule applies to CritDim and SeqNo.
            get { return (int)m_DimLgth; }
            set { m_DimLgth = value; }
        }
        /// <summary>
        /// Gets/Sets whether or not this bending dimension is considered critical.
        /// Valid Values:
        /// 0 - Not critical
        /// 1 - Critical
        /// </summary>
        public short CritDim
        {
            get { return (short)m_CritDim; }
            set { m_CritDim = value; }
        }
        /// <summary>
        /// Gets/Sets the sequence number for this dimension.
        /// </summary>
        public int SeqNo
        {
            get { return (int)m_SeqNo; }
            set { m_SeqNo = value; }
        }
        /// <summary>
        /// Gets/Sets whether or not this bending dimension is a calculated length.
        /// Valid Values:
        /// 0 - Not Calculated
        /// 1 - Does not include lap
        /// 2 - Includes lap
        /// </summary>
        public short Calc
        {
            get
            {
                // Unlike the other numeric properties, an unset Calc reads as 0, meaning "Not
                // Calculated", instead of throwing.
                if (!m_Calc.HasValue)
                    return 0;
                else
                    return (short)m_Calc;
            }
            set { m_Calc = value; }
        }

        public string KeyIn
        {
            get { return (string)m_KeyIn; }
            set { m_KeyIn = value; }
        }

        // Methods
        /// <summary>
        /// Returns an XElement from the data in this object.
        /// </summary>
        /// <param name="lgthUOM">Length unit of measure.</param>
        public XElement GetXML(string lgthUOM)
        {
            // Create our topmost node
            XElement retVal = new XElement("BENDING_DIMENSION");

            // Add the DimName
            retVal.Add(new XElement("DimName", m_DimName));
            // Add the DimLength
            retVal.Add(new XElement("DimLength", Common.mmToUML((int?)m_DimLgth, lgthUOM)));
            // Add the Critical Dim
            retVal.Add(new XElement("CriticalDim", m_CritDim));
            // Add the SeqNo
            retVal.Add(new XElement("SeqNo", m_SeqNo));
            // Add the CalculateFlag
            retVal.Add(new XElement("Calculate", m_Calc));
            // Add the KeyIn
            retVal.Add(new XElement("KeyIn", m_KeyIn));

            // Done / Return
            return retVal;
        }

        // COM Interface
        [Guid("60127841-A592-4651-B7EA-C4A2CE374530"), ComVisible(true)]
        public interface _BendDim
        {
            /// <summary>
            /// Late-bound COM clients call members by these DispId numbers. Changing or reusing one
            /// breaks existing callers.
            /// </summary>
            [DispId(1)]
            string DimName
            {
                [DispId(1)]
                get;
                [DispId(1)]
                set;
            }
            [DispId(2)]
            int DimLgth
            {
                [DispId(2)]
                get;
                [DispId(2)]
                set;
            }
            [DispId(3)]
            short CritDim
            {
                [DispId(3)]
                get;
                [DispId(3)]
                set;
            }
            [DispId(4)]
            int SeqNo
            {
                [DispId(4)]
                get;
                [DispId(4)]
                set;
            }
            [DispId(5)]
            short Calc
            {
                [DispId(5)]
                get;
                [DispId(5)]
                set;
            }
            [DispId(6)]
            string KeyIn
            {
                [DispId(6)]
                get;
                [DispId(6)]
                set;
            }
            [DispId(7)]
            XElement GetXML(string lgthUOM);
        }
    }
}
