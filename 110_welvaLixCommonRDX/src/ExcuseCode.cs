/*
 * Holds one excuse-code record read from an EXCUSE_CODE XML element and writes it back out under
 * the same element names. It also exposes the record to COM clients through the nested _ExcuseCode
 * interface. The XML constructor keeps the ID and description as text and converts the five flag
 * fields to 16-bit numbers. GetXML emits the fields under the names they were read from, so a
 * record built from XML and written back keeps its field names. Extra values go into a
 * NonStandardData store through AddNonStandardElement, and every interface route forwards to that
 * method.
 */
#pragma warning disable CS1591

using System;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using welvaLix.Common.RDX.Interfaces;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// The three GUIDs given to ComClass must stay equal to ClassId, InterfaceId and EventsId
    /// below, and to the Guid on the class and on the nested interface. ClassInterfaceType.None
    /// means COM clients see only the members of _ExcuseCode, not a generated class interface.
    /// </summary>
    [Serializable]
    [Microsoft.VisualBasic.ComClass("7D7BC15E-E8A2-4fac-AE4D-A725959AF4E3", "4FC7C7B7-8C7D-423e-A371-02E820FC4044", "BAE5624A-97B3-41b4-8AF9-6BB361FA8FB6")]
    [System.Runtime.InteropServices.Guid("7D7BC15E-E8A2-4fac-AE4D-A725959AF4E3")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ExcuseCode : Validation, ExcuseCode._ExcuseCode, iNonStandardData
    {

        // NOTE: These GUIDs are required for the COM Class Factory
        public const string ClassId = "7D7BC15E-E8A2-4fac-AE4D-A725959AF4E3";
        public const string InterfaceId = "4FC7C7B7-8C7D-423e-A371-02E820FC4044";
        public const string EventsId = "BAE5624A-97B3-41b4-8AF9-6BB361FA8FB6";

        #region " Private Members "
        /// <summary>
        /// ID and description are plain text as returned by Common.GetValue; the ID and Desc
        /// overrides read and write these same fields.
        /// </summary>
        private string m_ExcuseCodeID;
        private string m_ExcuseCodeDesc;
        /// <summary>
        /// The flags are nullable, so a record made with the parameterless constructor has no value
        /// yet in these five fields. The public getters cast them to short, and that cast throws
        /// InvalidOperationException while a field is still null.
        /// </summary>
        private short? m_UpdateJob;
        private short? m_UpdateInvt;
        private short? m_Billable;
        private short? m_TrkChrg;
        private short? m_XtraToJob;

        /// <summary>
        /// Both constructors create the store, so AddNonStandardElement works at once. Setting
        /// NonStandardElements to null makes later additions throw NullReferenceException.
        /// </summary>
        private NonStandardData m_NonStandardData;
        #endregion

        #region " Constructors "
        public ExcuseCode()
        {
            m_NonStandardData = new NonStandardData();
        }

        /// <summary>
        /// FileName is added to the list inherited from Validation before any field is read. Each
        /// flag goes through Conversions.ToShort, so text such as "1" becomes 1. Text that cannot
        /// be read as a 16-bit whole number makes the constructor throw. Once it succeeds, every
        /// flag holds a value.
        /// </summary>
        public ExcuseCode(XElement XElem, string FileName)
        {
            m_NonStandardData = new NonStandardData();
            this.FileName.Add(FileName);

            m_ExcuseCodeID = Common.GetValue(XElem, "ExcuseCodeID");
            m_ExcuseCodeDesc = Common.GetValue(XElem, "ExcuseCodeDesc");
            m_UpdateJob = Conversions.ToShort(Common.GetValue(XElem, "UpdateJob"));
            // Here and in the next two lines the XML names differ from the field names:
            // UpdateInventory, TruckCharge and ExtraToJob. GetXML writes the same three names
            // back.
            m_UpdateInvt = Conversions.ToShort(Common.GetValue(XElem, "UpdateInventory"));
            m_Billable = Conversions.ToShort(Common.GetValue(XElem, "Billable"));
            m_TrkChrg = Conversions.ToShort(Common.GetValue(XElem, "TruckCharge"));
            m_XtraToJob = Conversions.ToShort(Common.GetValue(XElem, "ExtraToJob"));
        }
        #endregion

        #region " Public Properties "

        /// <summary>
        /// 3506 is the number RDXInfo.GetStats pairs with EXCUSE_CODE elements, so statistics and
        /// records line up by type.
        /// </summary>
        public override int StringTypeNo
        {
            get
            {
                return 3506;
            }
        }
        /// <summary>
        /// ID and Desc let code that only knows the Validation base reach this record's own ID and
        /// description. Setting either one changes ExcuseCodeID or ExcuseCodeDesc.
        /// </summary>
        public override string ID
        {
            get
            {
                return this.ExcuseCodeID;
            }
            set
            {
                this.ExcuseCodeID = value;
            }
        }
        public override string Desc
        {
            get
            {
                return this.ExcuseCodeDesc;
            }
            set
            {
                this.ExcuseCodeDesc = value;
            }
        }
        public string ExcuseCodeID
        {
            get
            {
                return m_ExcuseCodeID;
            }
            set
            {
                m_ExcuseCodeID = value;
            }
        }
        public string ExcuseCodeDesc
        {
            get
            {
                return m_ExcuseCodeDesc;
            }
            set
            {
                m_ExcuseCodeDesc = value;
            }
        }
        public short UpdateJob
        {
            get
            {
                return (short)(m_UpdateJob);
            }
            set
            {
                m_UpdateJob = value;
            }
        }
        public short UpdateInvt
        {
            get
            {
                return (short)(m_UpdateInvt);
            }
            set
            {
                m_UpdateInvt = value;
            }
        }
        public short Billable
        {
            get
            {
                return (short)(m_Billable);
            }
            set
            {
                m_Billable = value;
            }
        }
        public short TrkChrg
        {
            get
            {
                return (short)(m_TrkChrg);
            }
            set
            {
                m_TrkChrg = value;
            }
        }
        public short XtraToJob
        {
            get
            {
                return (short)(m_XtraToJob);
            }
            set
            {
                m_XtraToJob = value;
            }
        }


        public NonStandardData NonStandardElements
        {
            get
            {
                return m_NonStandardData;
            }

            set
            {
                m_NonStandardData = value;
            }
        }
        #endregion

        #region " Public Methods "

        /// <summary>
        /// Builds a fresh EXCUSE_CODE element with one child per field, in the order the
        /// constructor reads them. A null string or an unset flag gives an empty child element
        /// rather than an omitted one.
        /// </summary>
        public XElement GetXML() {
            XElement XML = new XElement(XName.Get("EXCUSE_CODE", ""));
            XML.Add(new XElement(XName.Get("ExcuseCodeID", ""), m_ExcuseCodeID));
            XML.Add(new XElement(XName.Get("ExcuseCodeDesc", ""), m_ExcuseCodeDesc));
            XML.Add(new XElement(XName.Get("UpdateJob", ""), m_UpdateJob));
            XML.Add(new XElement(XName.Get("UpdateInventory", ""), m_UpdateInvt));
            XML.Add(new XElement(XName.Get("Billable", ""), m_Billable));
            XML.Add(new XElement(XName.Get("TruckCharge", ""), m_TrkChrg));
            XML.Add(new XElement(XName.Get("ExtraToJob", ""), m_XtraToJob));
            return XML;
        }

        public void AddNonStandardElement(string ElementName, string Value)
        {
            m_NonStandardData.AddElement(ElementName, Value);
        }


        /// <summary>
        /// The explicit implementations for the COM interface and for iNonStandardData both forward
        /// to the public method, so all three routes add to the same store.
        /// </summary>
        void _ExcuseCode.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }

        void iNonStandardData.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }
        #endregion

        /// <summary>
        /// Late-bound COM callers find members by these DispIds. A property's getter and setter
        /// share one ID, and changing an ID changes which member existing callers reach.
        /// </summary>
        [Guid("4FC7C7B7-8C7D-423e-A371-02E820FC4044"), ComVisible(true)]
        public interface _ExcuseCode
        {
            #region " Public Properties "
            [DispId(4)]
            string ExcuseCodeID
            {
                [DispId(4)]
                get;
                [DispId(4)]
                set;
            }
            [DispId(5)]
            string ExcuseCodeDesc
            {
                [DispId(5)]
                get;
                [DispId(5)]
                set;
            }
            [DispId(6)]
            short UpdateJob
            {
                [DispId(6)]
                get;
                [DispId(6)]
                set;
            }
            [DispId(7)]
            short UpdateInvt
            {
                [DispId(7)]
                get;
                [DispId(7)]
                set;
            }
            [DispId(8)]
            short Billable
            {
                [DispId(8)]
                get;
                [DispId(8)]
                set;
            }
            [DispId(9)]
            short TrkChrg
            {
                [DispId(9)]
                get;
                [DispId(9)]
                set;
            }
            [DispId(10)]
            short XtraToJob
            {
                [DispId(10)]
                get;
                [DispId(10)]
                set;
            }

            #endregion

            #region " Public Methods "
            [DispId(12)]
            XElement GetXML();

            [DispId(13)]
            void AddNonStandardElement(string ElementName, string Value);
            #endregion

        }
    }
}
