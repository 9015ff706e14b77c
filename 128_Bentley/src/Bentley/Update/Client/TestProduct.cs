/*
 * Stands in for an installed product by reading each IProduct value from an attribute of one XML
 * element, fetched anew on every call. Utils.GetTestProductList builds one per Product element of
 * the file named by the UpdateServiceTestPackages setting, and that list replaces the queried
 * installed products. No children or parents are reported, so Utils.AddFromList adds each test
 * product once with no recursion.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Bentley.QueryWindowsInstaller;

namespace Bentley.Update.Client
    {
    /// <summary>
    /// Implements a fake product for when the client is in PackageTest mode.
    /// Instead of fishing through registry for installed products, the client
    /// will behave as if there's nothing installed and will behave as if the
    /// given packages were installed.
    /// </summary>
    class TestProduct : IProduct
        {
        XmlElement m_xmlElement;

        #region Constructor

        public TestProduct (XmlElement xmlElement)
            {
            // Utils passes node as XmlElement, so a non-element node arrives here as null; the
            // exception is caught per node there, logged, and that entry is skipped.
            if (xmlElement == null)
                {
                throw new Exception ("Valid XML element is not provided as package");
                }
            m_xmlElement = xmlElement;
            }

        #endregion

        #region IProduct Methods

        public IEnumerable<IProduct> GetChildren ()
            {
            return new List<IProduct> ();
            }

        public uint GetLanguage ()
            {
            // GetAttribute yields an empty string for a missing attribute, and Convert.ToUInt32
            // rejects that with an exception, since this getter has no try block.
            return Convert.ToUInt32 (m_xmlElement.GetAttribute ("Language"));
            }

        public string GetName ()
            {
            return m_xmlElement.GetAttribute ("Name");
            }

        public IEnumerable<IProduct> GetParents ()
            {
            return new List<IProduct> ();
            }

        public bool GetRTMVersion (out Version rtmVersion)
            {
            rtmVersion = null;
            try
                {
                rtmVersion = new Version (m_xmlElement.GetAttribute ("RTMVersion"));
                return true;
                }
            catch
                {
                return false;
                }
            }

        public bool GetServicePackLevel (out Int32 servicePack)
            {
            // A missing SP attribute gives "", which Convert.ToInt32 rejects, so the method
            // returns false with servicePack left at 0.
            servicePack = 0;
            try
                {
                servicePack = Convert.ToInt32 (m_xmlElement.GetAttribute ("SP"));
                return true;
                }
            catch
                {
                return false;
                }
            }

        public string GetUpgradeCode ()
            {
            return m_xmlElement.GetAttribute ("UpgradeCode");
            }

        public bool GetVersion (out Version version)
            {
            version = null;
            try
                {
                version = new Version (m_xmlElement.GetAttribute ("Version"));
                return true;
                }
            catch
                {
                return false;
                }
            }

        public bool IsWin64 ()
            {
            string X64Flag = m_xmlElement.GetAttribute ("IsWin64");
            // A case-insensitive prefix test, so "Yes" or "YES" both count as 64-bit; any other
            // value, including a missing attribute, gives false.
            if (X64Flag.StartsWith ("yes", StringComparison.InvariantCultureIgnoreCase))
                {
                return true;
                }
            return false;
            }

        public object GetProperty (ProductPropertyEx propertyType)
            {
            // Only IconUri is answered, with the msiexec icon; every other property yields null.
            switch (propertyType)
                {
                case ProductPropertyEx.IconUri:
                    return Util.GetMsiExecIcon ();
                default:
                    break;
                }
            return null;
            }

        public TargetType GetProductType ()
            {
            string type = m_xmlElement.GetAttribute ("Type");
            // Prefixes are tested in order, so "BundleProduct" maps to a bundle and "MsiPackage"
            // to an MSI product.
            if (type.StartsWith ("Bundle", StringComparison.InvariantCultureIgnoreCase))
                {
                return TargetType.BundleProduct;
                }
            else if (type.StartsWith ("msi", StringComparison.InvariantCultureIgnoreCase))
                {
                return TargetType.MsiProduct;
                }
            else // "CustomCode" or empty
                {
                return TargetType.Undefined;
                }
            }
        #endregion
        }
    }
