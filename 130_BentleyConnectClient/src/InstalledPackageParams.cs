// A package that the client adds to the update check's installed products (MainAppWindow adds the client's own
// upgrade code), written from that caller: the update client (128) sends its upgrade code and this program's
// version with the products it finds installed; a bundle or an MSI product as the second argument says.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.QueryWindowsInstaller;

namespace Bentley.Connect.Client
{
    public class InstalledPackageParams : IProduct
    {
        readonly string m_upgradeCode;
        readonly bool m_isBundle;

        public InstalledPackageParams(string upgradeCode, bool isBundle)
        {
            m_upgradeCode = upgradeCode;
            m_isBundle = isBundle;
        }

        public string GetUpgradeCode() { return m_upgradeCode; }
        public string GetName() { return typeof(InstalledPackageParams).Assembly.GetName().Name; }
        public bool GetVersion(out Version version) { version = typeof(InstalledPackageParams).Assembly.GetName().Version; return true; }
        public bool GetRTMVersion(out Version rtmVersion) { return GetVersion(out rtmVersion); }
        public bool GetServicePackLevel(out int servicePack) { servicePack = 0; return true; }
        public bool IsWin64() { return Environment.Is64BitProcess; }
        public uint GetLanguage() { return 1033; }
        public TargetType GetProductType() { return m_isBundle ? TargetType.BUNDLE : TargetType.MSI; }
        public IEnumerable<IProduct> GetChildren() { return Enumerable.Empty<IProduct>(); }
        public IEnumerable<IProduct> GetParents() { return Enumerable.Empty<IProduct>(); }
        public object GetProperty(ProductPropertyEx propertyType) { return null; }
    }
}
