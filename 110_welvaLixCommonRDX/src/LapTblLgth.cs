using System;
using System.Xml.Linq;
using System.Linq;

using welvaLix.Common.RDX.Interfaces;

namespace welvaLix.Common.RDX
{
    /// <summary>
    /// Represents an entry in the <c>LAP_TABLE_LENGTH</c> element.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [Microsoft.VisualBasic.ComClass("08904EC1-CB24-4eb4-BF68-07A3940AF739", "065141D4-A61C-42fc-86C8-69297E72774D", "8F90EBCD-1B61-4011-8255-D6403D82C585")]
    [System.Runtime.InteropServices.Guid("08904EC1-CB24-4eb4-BF68-07A3940AF739")]
    [Serializable]
    public class LapTblLgth : Validation, LapTblLgth._LapTblLgth, iNonStandardData
    {
        /// <summary>
        /// These three constants match the ComClass and Guid attributes above and must change
        /// together with them, or COM clients will bind to a different identity.
        /// </summary>
        public const string ClassId = "08904EC1-CB24-4eb4-BF68-07A3940AF739";
        public const string InterfaceId = "065141D4-A61C-42fc-86C8-69297E72774D";
        public const string EventsId = "8F90EBCD-1B61-4011-8255-D6403D82C585";

        private string m_BarSzID;
        private int? m_LapLgth;
        private NonStandardData m_NonStandardData = new NonStandardData();

        /// <summary>
        /// Creates a new <see cref="LapTblLgth"/> class instance.
        /// </summary>
        public LapTblLgth()
        {
            object self = this;
            Common.Init(ref self);
        }

        /// <summary>
        /// Creates a new <see cref="LapTblLgth"/> class instance from the specified XML element.
        /// </summary>
        public LapTblLgth(XElement XElem, string LgthUOM)
        {
            object self = this;
            Common.Init(ref self);
            // BarSize and Length are read by child element name from the LAP_TABLE_LENGTH row.
            m_BarSzID = Common.GetValue(XElem, "BarSize");
            string lengthValue = Common.GetValue(XElem, "Length");
            // The file's length is converted to millimetres on read; the field is nullable, so it
            // holds no value until a length is stored.
            this.m_LapLgth = Common.UMLToMM(ref lengthValue, LgthUOM);
        }
        public override int StringTypeNo { get
        {
            return 2246;
        } }

        public override string ID { get
        {
            // The bar size serves as the entry's ID, so setting ID also changes BarSzID.
            return BarSzID;
        }
        set
        {
            BarSzID = value;
        } }
        public override string Desc { get
        {
            // This entry has no description; the setter ignores its value and this getter always
            // returns null.
            return null;
        }
        set
        {
        } }
        
        #region Public Methods

        /// <summary>
        /// Gets or sets the rebar size for which this is the lap table length.
        /// </summary>
        public string BarSzID
        {
            get
            {
                return m_BarSzID;
            }
            set
            {
                m_BarSzID = value;
            }
        }

        /// <summary>
        /// Gets or sets the lap table length in millimeters for the <see cref="BarSzID"/> bar size.
        /// </summary>
        public int LapLgth
        {
            get
            {
                // Casting the nullable field throws InvalidOperationException when no length has
                // been set or read, so a default-constructed entry must have LapLgth assigned
                // before this getter is used.
                int functionReturnValue = (int)this.m_LapLgth;
                return functionReturnValue;
            }
            set
            {
                this.m_LapLgth = value;
            }
        }

        /// <summary>
        /// Gets or sets non standard elements associated with this entry.
        /// </summary>
        public NonStandardData get_NonStandardElements()
        {
            return m_NonStandardData;
        }

        /// <summary>
        /// Gets or sets non standard elements associated with this entry.
        /// </summary>
        public void set_NonStandardElements(NonStandardData value)
        {
            // The given object replaces the current one, so elements added earlier are no longer
            // written by GetXML.
            m_NonStandardData = value;
        }

        /// <summary>
        /// Returns the XML element representing this object.
        /// </summary>
        public XElement GetXML(string LgthUOM)
        {
            XElement LapTblLgthXML = new XElement(XName.Get("LAP_TABLE_LENGTH"));

            LapTblLgthXML.Add(new XElement(XName.Get("BarSize"), m_BarSzID));
            // The stored millimetre value is converted back to the caller's unit here, so reading
            // with one unit and writing with another changes the number written to the file.
            LapTblLgthXML.Add(new XElement(XName.Get("Length"), Common.mmToUML(m_LapLgth, LgthUOM)));

            // Extra elements are appended after BarSize and Length, so the two standard elements
            // always come first in the written row.
            LapTblLgthXML.Add(m_NonStandardData.GetXML());

            return LapTblLgthXML;
        }
        
        /// <summary>
        /// Adds a non standard element to the associated NonStandardData object.
        /// </summary>
        public void AddNonStandardElement(string ElementName, string Value)
        {
            m_NonStandardData.AddElement(ElementName, Value);
        }
        /// <summary>
        /// Both interface implementations forward to the public method, so COM and iNonStandardData
        /// callers share one list of extra elements.
        /// </summary>
        void _LapTblLgth.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }
        void iNonStandardData.AddNonStandardElement(string ElementName, string Value)
        {
            this.AddNonStandardElement(ElementName, Value);
        }
        #endregion

        #region Public Interface Definition

        /// <summary>
        /// Defines the public COM-visible fields, properties and methods for the <see cref="LapTblLgth"/> class.
        /// </summary>
        [System.Runtime.InteropServices.Guid("065141D4-A61C-42fc-86C8-69297E72774D")]
        [System.Runtime.InteropServices.ComVisible(true)]
        public interface _LapTblLgth
        {
            /// <summary>
            /// DispIds are fixed for late-bound COM clients; renumbering them breaks existing
            /// callers.
            /// </summary>
            [System.Runtime.InteropServices.DispId(4)]
            String BarSzID
            {
                [System.Runtime.InteropServices.DispId(4)]
                get;
                [System.Runtime.InteropServices.DispId(4)]
                set;
            }
            [System.Runtime.InteropServices.DispId(5)]
            int LapLgth
            {
                [System.Runtime.InteropServices.DispId(5)]
                get;
                [System.Runtime.InteropServices.DispId(5)]
                set;
            }
            [System.Runtime.InteropServices.DispId(7)]
            XElement GetXML(string LgthUOM);
            [System.Runtime.InteropServices.DispId(8)]
            void AddNonStandardElement(string ElementName, string Value);
        }
        #endregion
    }
}
