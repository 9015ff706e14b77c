/*
 * Turns an RDX document into a flat list of rows, one per record, each holding the record's type
 * number, ID and description. GetPreview has RDXFile.ImportRDX parse the document, then reads
 * StringTypeNo, ID and Desc from each item.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace welvaLix.Common.RDX
{
    public class RDXPreview
    {
        private int m_TypeStringNo;
        /// <summary>
        /// Neither the constructor nor GetPreview fills this, so it stays null unless assigned.
        /// </summary>
        private string m_ImportType;
        private string m_ImportID;
        private string m_ImportDesc;

        public int TypeStringNo
        {
            get
            {
                return m_TypeStringNo;
            }

            set
            {
                m_TypeStringNo = value;
            }
        }

        public string ImportType
        {
            get
            {
                return m_ImportType;
            }

            set
            {
                m_ImportType = value;
            }
        }

        public string ImportID
        {
            get
            {
                return m_ImportID;
            }

            set
            {
                m_ImportID = value;
            }
        }

        public string ImportDesc
        {
            get
            {
                return m_ImportDesc;
            }

            set
            {
                m_ImportDesc = value;
            }
        }

        public RDXPreview(int TypeStringNo, string ImportID, string ImportDesc)
        {
            m_TypeStringNo = TypeStringNo;
            m_ImportID = ImportID;
            m_ImportDesc = ImportDesc;
        }
        /// <summary>
        /// Rows follow the item order of the RDXFile, from index 0 to Count - 1, and an empty file
        /// gives an empty list. An item whose Desc is null, as Grade's always is, gives a null
        /// ImportDesc.
        /// </summary>
        public static List<RDXPreview> GetPreview(XDocument RDXDoc, string FilePath)
        {
            List<RDXPreview> Info = new List<RDXPreview>();

            RDXFile RDXprev = new RDXFile();
            RDXprev.ImportRDX(RDXDoc, FilePath);

            for (int i = 0; i <= RDXprev.Count - 1; i++)
            {
                Info.Add(new RDXPreview(Convert.ToInt32(RDXprev.get_Item(i).StringTypeNo), RDXprev.get_Item(i).ID, RDXprev.get_Item(i).Desc));
            }

            return Info;
        }
    }

}
