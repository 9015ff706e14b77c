using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// A product registered with Windows Installer, known by its product code. Its properties are
    /// read from the installer on each call; a property the installer can't give reads as empty.
    /// </summary>
    public class MsiProduct : IProduct
        {
        private readonly string m_productCode;

        public MsiProduct (string productCode)
            {
            m_productCode = productCode;
            }

        public string ProductCode
            {
            get { return m_productCode; }
            }

        /// <summary>
        /// Only INSTALLSTATE_DEFAULT counts as installed.
        /// </summary>
        public bool IsInstalled
            {
            get
                {
                try
                    {
                    return MsiInterop.MsiQueryProductState (m_productCode) == (int)ProductInstallState.INSTALLSTATE_DEFAULT;
                    }
                catch (DllNotFoundException)
                    {
                    return false;
                    }
                }
            }

        /// <summary>
        /// An installed product's property (MsiGetProductInfo), or null.
        /// </summary>
        private string GetProductInfo (string propertyName)
            {
            try
                {
                StringBuilder buffer = new StringBuilder (256);
                uint size = (uint)buffer.Capacity;
                uint status = MsiInterop.MsiGetProductInfo (m_productCode, propertyName, buffer, ref size);
                if (status == QueryWindowsInstaller.ERROR_MORE_DATA)
                    {
                    buffer.Capacity = (int)++size;
                    status = MsiInterop.MsiGetProductInfo (m_productCode, propertyName, buffer, ref size);
                    }
                return status == QueryWindowsInstaller.ERROR_SUCCESS ? buffer.ToString () : null;
                }
            catch (DllNotFoundException)
                {
                return null;
                }
            }

        public string GetUpgradeCode ()
            {
            return GetProductInfo ("UpgradeCode");
            }

        public string GetName ()
            {
            return GetProductInfo ("ProductName");
            }

        public bool GetVersion (out Version version)
            {
            return Version.TryParse (GetProductInfo ("VersionString") ?? string.Empty, out version);
            }

        /// <summary>
        /// Patches leave an MSI product's version as released, so the RTM version is its version.
        /// </summary>
        public bool GetRTMVersion (out Version rtmVersion)
            {
            return GetVersion (out rtmVersion);
            }

        /// <summary>
        /// The number of service packs applied to the product.
        /// </summary>
        public bool GetServicePackLevel (out Int32 servicePack)
            {
            servicePack = GetPatches ().Count (p => p.Classification == Classfication.ServicePack);
            return true;
            }

        /// <summary>
        /// A 64-bit product is registered in the 64-bit view of the uninstall key.
        /// </summary>
        public bool IsWin64 ()
            {
            try
                {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey key = baseKey.OpenSubKey (QueryWindowsInstaller.UNINSTALL_REGISTRY_KEY + "\\" + m_productCode))
                    return key != null && Environment.Is64BitOperatingSystem;
                }
            catch
                {
                return false;
                }
            }

        public uint GetLanguage ()
            {
            uint language;
            return UInt32.TryParse (GetProductInfo ("Language"), out language) ? language : 0;
            }

        public TargetType GetProductType ()
            {
            return TargetType.TARGETTYPE_MSI;
            }

        public IEnumerable<IProduct> GetChildren ()
            {
            return new List<IProduct> ();
            }

        public IEnumerable<IProduct> GetParents ()
            {
            return new List<IProduct> ();
            }

        public object GetProperty (ProductPropertyEx propertyType)
            {
            if (propertyType == ProductPropertyEx.PRODUCT_ICON)
                {
                string icon = GetProductInfo ("ProductIcon");
                return string.IsNullOrEmpty (icon) ? null : Util.GetExeIcon (icon);
                }
            return null;
            }

        /// <summary>
        /// The patches applied to the product.
        /// </summary>
        public IEnumerable<Patch> GetPatches ()
            {
            List<Patch> patches = new List<Patch> ();
            try
                {
                for (uint i = 0; ; i++)
                    {
                    StringBuilder patchCode = new StringBuilder (40);
                    StringBuilder transforms = new StringBuilder (1024);
                    uint size = (uint)transforms.Capacity;
                    if (MsiInterop.MsiEnumPatches (m_productCode, i, patchCode, transforms, ref size) != QueryWindowsInstaller.ERROR_SUCCESS)
                        break;
                    patches.Add (new Patch (patchCode.ToString ()));
                    }
                }
            catch (DllNotFoundException)
                {
                }
            return patches;
            }
        }
    }
