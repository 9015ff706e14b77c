/*
 * Implements IProduct by reading attributes of one XML element, with no parents or children.
 * XmlElement.GetAttribute returns an empty string for a missing attribute. So GetName and
 * GetUpgradeCode return empty text, the out-parameter getters return false, GetProductType gives
 * None, IsWin64 gives false and GetLanguage throws.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Bentley.QueryWindowsInstaller;

namespace Bentley.Update.Client
{
    class TestIProduct : IProduct
    {
        /// <summary>
        /// Required to be non-null by the constructor; every getter reads from it.
        /// </summary>
        private XmlElement m_xmlElement = null;
        public TestIProduct(XmlElement xmlElement)
        {
            if (xmlElement == null)
                throw new Exception("Valid XML element is not provided as package");

            m_xmlElement = xmlElement;
        }

        public IEnumerable<IProduct> GetChildren()
        {
            return new List<IProduct>();
        }

        public uint GetLanguage()
        {
            return Convert.ToUInt32(m_xmlElement.GetAttribute("Language"));
        }

        public TargetType GetProductType()
        {
            // Case-insensitive prefix match: "Bundle" maps to Patch, "msi" or "MSI" maps to
            // Product, and anything else, including a missing attribute, maps to None.
            var type = m_xmlElement.GetAttribute("Type");

            if (type.StartsWith("Bundle", StringComparison.InvariantCultureIgnoreCase))
            {
                return TargetType.Patch;
            }
            else if (type.StartsWith("msi", StringComparison.InvariantCultureIgnoreCase))
            {
                return TargetType.Product;
            }

            return TargetType.None;
        }

        public string GetName()
        {
            return m_xmlElement.GetAttribute("Name");
        }

        public IEnumerable<IProduct> GetParents()
        {
            return new List<IProduct>();
        }

        public bool GetRTMVersion(out Version rtmVersion)
        {
            // Parsed with System.Version; an empty or malformed attribute is caught and gives
            // false, with rtmVersion left null.
            rtmVersion = null;
            try
            {
                rtmVersion = new Version(m_xmlElement.GetAttribute("RTMVersion"));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool GetServicePackLevel(out int servicePack)
        {
            // Any parse failure gives false, with servicePack left at 0.
            servicePack = 0;
            try
            {
                servicePack = Convert.ToInt32(m_xmlElement.GetAttribute("SP"));
                return true;
            }
            catch
            {
                return false;
            }
            
        }

        public string GetUpgradeCode()
        {
            return m_xmlElement.GetAttribute("UpgradeCode");
        }

        public bool GetVersion(out Version version)
        {
            // Same pattern as GetRTMVersion: a parse failure returns false and leaves version
            // null.
            version = null;
            try
            {
                version = new Version(m_xmlElement.GetAttribute("Version"));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool IsWin64()
        {
            var win64Val = m_xmlElement.GetAttribute("IsWin64");
            // True only when the attribute starts with "yes", ignoring case; "Yes" gives true,
            // while "no" or a missing attribute gives false.
            if (win64Val.StartsWith("yes", StringComparison.InvariantCultureIgnoreCase) )
            {
                return true;
            }
            return false;
        }

        public object GetProperty(ProductPropertyEx propertyType)
        {
            // Only MsiExecIcon is answered, from Util; every other property returns null.
            switch (propertyType)
            {
                case ProductPropertyEx.MsiExecIcon:
                    return Util.GetMsiExecIcon();
                default:
                    return null;
            }
        }
    }
}
