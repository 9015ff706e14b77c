using System;
using System.Linq;
using Bentley.QueryWindowsInstaller;
using Microsoft.Win32;
using Xunit;

namespace Bentley.QueryWindowsInstaller.Tests
{
    /// <summary>
    /// Installed bundles are read from the uninstall entries of the (file-backed) registry; there
    /// is no Windows Installer here, so it finds no MSI product.
    /// </summary>
    public class InstalledProductTests : IDisposable
    {
        const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        const string BentleyCode = "{11111111-2222-3333-4444-555555555555}";
        const string OtherCode = "{66666666-7777-8888-9999-000000000000}";
        const string BentleyKey = "{A1B2C3D4-0000-0000-0000-000000000001}";
        const string OtherKey = "{A1B2C3D4-0000-0000-0000-000000000002}";

        public InstalledProductTests()
        {
            Register(BentleyKey, BentleyCode, "BE;LCID=1033;WIN64", "3.2.1.0");
            Register(OtherKey, OtherCode, "CF=Hotfix", "9.0.0.0");
        }

        static void Register(string providerKey, string upgradeCode, string tag, string version)
        {
            using (RegistryKey entry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(Uninstall + providerKey))
            {
                entry.SetValue("BundleUpgradeCode", new[] { upgradeCode }, RegistryValueKind.MultiString);
                entry.SetValue("BundleProviderKey", providerKey);
                entry.SetValue("BundleTag", tag);
                entry.SetValue("DisplayName", "Bundle " + providerKey);
                entry.SetValue("DisplayVersion", version);
            }
        }

        public void Dispose()
        {
            RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            root.DeleteSubKeyTree(Uninstall + BentleyKey, false);
            root.DeleteSubKeyTree(Uninstall + OtherKey, false);
        }

        [Fact]
        public void OnlyBundlesTaggedAsBentleyAreListedWithTheirTagAndEntryValues()
        {
            BundleProduct bundle = QueryWindowsInstaller.GetBentleyBundles(null).Single(b => b.BundleProviderKey == BentleyKey);
            Assert.DoesNotContain(QueryWindowsInstaller.GetBentleyBundles(null), b => b.BundleProviderKey == OtherKey);

            Version version;
            Assert.True(bundle.GetVersion(out version));
            Assert.Equal(new Version(3, 2, 1, 0), version);
            Assert.Equal(1033u, bundle.GetLanguage());
            Assert.True(bundle.IsWin64());
            Assert.Equal(BentleyCode, bundle.GetUpgradeCode());
            Assert.Equal("Bundle " + BentleyKey, QueryWindowsInstaller.GetProduct(BentleyCode, TargetType.TARGETTYPE_BUNDLE).GetName());
        }

        [Fact]
        public void UpgradeCountsAsInstalledUpToTheBundlesVersionInItsLanguage()
        {
            Assert.True(QueryWindowsInstaller.IsUpgradeInstalled(BentleyCode, new Version(3, 2, 1, 0), 1033, TargetType.TARGETTYPE_BUNDLE));
            Assert.False(QueryWindowsInstaller.IsUpgradeInstalled(BentleyCode, new Version(3, 3, 0, 0), 1033, TargetType.TARGETTYPE_BUNDLE));
            Assert.False(QueryWindowsInstaller.IsUpgradeInstalled(BentleyCode, new Version(3, 0, 0, 0), 1031, TargetType.TARGETTYPE_BUNDLE));
        }

        [Fact]
        public void WithoutWindowsInstallerNoMsiProductIsFound()
        {
            Assert.Empty(QueryWindowsInstaller.GetRelatedProducts(BentleyCode));
            Assert.Empty(QueryWindowsInstaller.GetComponentClients("{00000000-0000-0000-0000-000000000001}"));
            Assert.Null(QueryWindowsInstaller.GetProduct(BentleyCode, TargetType.TARGETTYPE_MSI));
            Assert.False(new MsiProduct("{00000000-0000-0000-0000-000000000002}").IsInstalled);
        }

        // An empty Classification field in a patch's metadata reads back as null.
        [Fact]
        public void APatchWithoutAClassificationCountsAsAServicePack()
        {
            Assert.Equal(Classfication.ServicePack, Patch.GetClassificationFromString(null));
        }
    }
}
