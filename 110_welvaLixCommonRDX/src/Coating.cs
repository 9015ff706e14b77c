/*
 * Coating holds a coating's ID, description and short description, and writes them back out as a
 * COATING XML element. The XElement constructor records the source file name and reads the three
 * values through Common.GetValue. Extra elements passed to AddNonStandardElement are kept in a
 * NonStandardData store and appended after the standard children by GetXML. The ID and Desc
 * overrides map the base class's generic members onto the coating fields. The nested _Coating
 * interface, with its fixed GUIDs and dispatch IDs, is the class's COM-facing surface.
 */
using Microsoft.VisualBasic;
using System;
using System.Xml.Linq;

namespace welvaLix.Common.RDX
{
    [System.Serializable()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [Microsoft.VisualBasic.ComClass(Coating.ClassId, Coating.InterfaceId, Coating.EventsId)]
    [System.Runtime.InteropServices.GuidAttribute("9C3A0395-6316-40ef-AA3E-8B92ABFBAD64")]
    public class Coating : Validation, Coating._Coating, Interfaces.iNonStandardData
    {
        #region "COM GUIDs"
        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "9C3A0395-6316-40ef-AA3E-8B92ABFBAD64";
        public const string InterfaceId = "67F463D4-9188-4549-87CC-BB02821488E6";
        public const string EventsId = "F4C2A69F-3061-4c3a-A7AA-F7996F3C2DB6";
        #endregion

        /// <summary>
        /// m_CtgID backs both CtgID and the overridden ID, so a write through either is seen by the
        /// other.
        /// </summary>
        private string m_CtgID;
        private string m_CtgDesc;
        private string m_CtgShortDesc;
        /// <summary>
        /// Both constructors create this store, so GetXML and AddNonStandardElement find it
        /// non-null unless NonStandardElements is later set to null.
        /// </summary>
        private NonStandardData m_NonStandardData;

        public Coating()
        {
            m_NonStandardData = new NonStandardData();
        }

        /// <summary>
        /// Only the three standard children are read here; non-standard elements must be supplied
        /// separately through AddNonStandardElement.
        /// </summary>
        public Coating(XElement XElem, string FileName)
        {
            m_NonStandardData = new NonStandardData();
            this.FileName.Add(FileName);

            m_CtgID = Common.GetValue(XElem, "CoatingID");
            m_CtgDesc = Common.GetValue(XElem, "CoatingDesc");
            m_CtgShortDesc = Common.GetValue(XElem, "CoatingShortDesc");
        }

        public override int StringTypeNo
        {
            // Returns the Coating member of Common.StringTypeNos as an int.
            get { return (int)Common.StringTypeNos.Coating; }
        }

        public override string ID
        {
            get
            {
                return CtgID;
            }
            set
            {
                CtgID = value;
            }
        }

        public override string Desc
        {
            get
            {
                return CtgDesc;
            }
            set
            {
                CtgDesc = value;
            }
        }

        public string CtgID { get => m_CtgID; set => m_CtgID = value; }
        public string CtgDesc { get => m_CtgDesc; set => m_CtgDesc = value; }
        public string CtgShortDesc { get => m_CtgShortDesc; set => m_CtgShortDesc = value; }

        /// <summary>
        /// Assigning here replaces the whole store, so elements added earlier are dropped from
        /// later GetXML output.
        /// </summary>
        public NonStandardData NonStandardElements { get => m_NonStandardData; set => m_NonStandardData = value; }

        [System.Runtime.InteropServices.Guid("67F463D4-9188-4549-87CC-BB02821488E6")]
        [System.Runtime.InteropServices.ComVisible(true)]
        public interface _Coating
        {
            /// <summary>
            /// COM clients that bind by dispatch ID rely on these numbers, so renumbering them
            /// changes what existing callers reach.
            /// </summary>
            [System.Runtime.InteropServices.DispId(4)]
            string CtgID { [System.Runtime.InteropServices.DispId(4)] get; [System.Runtime.InteropServices.DispId(4)] set; }
            [System.Runtime.InteropServices.DispId(5)]
            string CtgDesc { [System.Runtime.InteropServices.DispId(5)] get; [System.Runtime.InteropServices.DispId(5)] set; }
            [System.Runtime.InteropServices.DispId(6)]
            string CtgShortDesc { [System.Runtime.InteropServices.DispId(6)] get; [System.Runtime.InteropServices.DispId(6)] set; }
            [System.Runtime.InteropServices.DispId(8)]
            XElement GetXML();
            [System.Runtime.InteropServices.DispId(9)]
            void AddNonStandardElement(string ElementName, string Value);
        }

        public XElement GetXML()
        {
            XElement Result;

            // The child names match those read by the XElement constructor, so reading back this
            // output restores the same three values.
            Result = new XElement("COATING");
            Result.Add(new XElement("CoatingID", m_CtgID));
            Result.Add(new XElement("CoatingDesc", m_CtgDesc));
            Result.Add(new XElement("CoatingShortDesc", m_CtgShortDesc));

            // Add the anomalies back in...
            Result.Add(m_NonStandardData.GetXML());

            return Result;
        }

        /// <summary>
        /// Calls NonStandardData.AddElement with the name and value unchanged.
        /// </summary>
        public void AddNonStandardElement(string ElementName, string Value)
        {
            // It's a nonstandard element, save it for later.
            m_NonStandardData.AddElement(ElementName, Value);
        }
    }
}
