/*
 * Tests the registry-backed extension index, the per-application include and exclude lists, and
 * search providers named by a configuration section. Index entries live under HKLM and filter
 * lists under HKCU. They are keyed by a category or application name made unique with a Guid, so
 * test runs do not meet each other's keys. Every test removes its keys in finally through Clean.
 * SearchManager runs in separate application domains, each given its own config file, and results
 * come back as domain data strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bentley.ExtensionDiscovery;
using Microsoft.Win32;
using Xunit;

namespace Bentley.ExtensionDiscovery.Tests
{
    public class ExtensionDiscoveryTests
    {
        /// <summary>
        /// Compatibility value passed to every index, filter and search call.
        /// </summary>
        const string Compat = "TestCompat";
        /// <summary>
        /// An absolute path. AddExtension refuses a bare file name and a directory, as the second
        /// test shows.
        /// </summary>
        static readonly string Ext = Path.Combine(Path.GetTempPath(), "EdTest", "EdTestExtension.dll");

        // Deletes a test's own key and then each parent left empty, so no key the tests made remains.
        static void Clean(RegistryKey hive, string parents, string own)
        {
            // Opened writable because DeleteSubKeyTree needs write access on the parent key.
            using (RegistryKey k = hive.OpenSubKey(parents, true))
                if (k != null && k.OpenSubKey(own) != null)
                    k.DeleteSubKeyTree(own);
            // Walks from the deepest parent upward: "A\B\C" visits "A\B\C", then "A\B", then "A".
            // At the top LastIndexOf gives -1, Math.Max turns it into 0, and the resulting empty
            // string ends the loop.
            for (string p = parents; p.Length > 0; p = p.Substring(0, Math.Max(0, p.LastIndexOf('\\'))))
            {
                using (RegistryKey k = hive.OpenSubKey(p))
                    if (k == null || k.SubKeyCount > 0 || k.ValueCount > 0)
                        continue;
                // The using above has already closed the handle before the key is deleted.
                hive.DeleteSubKey(p);
            }
        }

        static void CleanIndex(string category)
        {
            // Index keys live in HKLM under this path, one subkey per category.
            Clean(Registry.LocalMachine, @"SOFTWARE\Bentley\Extension Discovery\Extensions", category);
        }

        [Fact]
        public void ExtensionIsRegisteredFoundAndRemoved()
        {
            // A category unique to this run, so earlier runs' entries cannot show up in
            // FindExtensions.
            string category = "EdTest" + Guid.NewGuid().ToString("N");
            try
            {
                // The fourth argument becomes the found descriptor's AssemblyVersion, so after the
                // second registration it reads 2.4.0.0.
                Guid id = RegistryIndex.AddExtension(category, "1.0", Compat, "2.3.0.0", Ext);
                // Registering the same path again refreshes its versions and keeps its id.
                Assert.Equal(id, RegistryIndex.AddExtension(category, "1.1", Compat, "2.4.0.0", Ext));

                IList<ExtensionDescriptor> found = RegistryIndex.FindExtensions(category, Compat);
                ExtensionDescriptor d = Assert.Single(found);
                Assert.Equal(Ext, d.Location);
                Assert.Equal(id, d.ID);
                Assert.Equal(new Version(2, 4, 0, 0), d.AssemblyVersion);
                Assert.True(RegistryIndex.ExtensionExists(category, Compat, Ext));

                // RemoveExtension returns the number removed as a uint. Once the only entry is
                // gone, FindExtensions returns null rather than an empty list.
                Assert.Equal(1u, RegistryIndex.RemoveExtension(category, Compat, Ext));
                Assert.Null(RegistryIndex.FindExtensions(category, Compat));
            }
            finally { CleanIndex(category); }
        }

        [Fact]
        public void IndexRejectsBadInputAndUnknownRegistrations()
        {
            string category = "EdTest" + Guid.NewGuid().ToString("N");
            try
            {
                // Both a bare file name and a directory path are refused as locations.
                Assert.Throws<ArgumentException>(() => RegistryIndex.AddExtension(category, "1.0", Compat, "1.0", "EdTestExtension.dll"));
                Assert.Throws<ArgumentException>(() => RegistryIndex.AddExtension(category, "1.0", Compat, "1.0", Path.GetTempPath()));
                // Removing a path that was never registered in the category throws
                // ExtensionIsNotRegisteredException.
                Assert.Throws<ExtensionIsNotRegisteredException>(() => RegistryIndex.RemoveExtension(category, Compat, Ext));
            }
            finally { CleanIndex(category); }
        }

        [Fact]
        public void ExcludeListFiltersOutAnExtension()
        {
            string app = "EdTestApp" + Guid.NewGuid().ToString("N");
            string other = Path.Combine(Path.GetTempPath(), "EdTest", "Other.dll");
            // The two descriptors differ only in location, so the filter's answer rests on the
            // path alone.
            ExtensionDescriptor listed = new ExtensionDescriptor("C", new Version(1, 0), Compat, new Version(1, 0), Guid.NewGuid(), Ext);
            ExtensionDescriptor notListed = new ExtensionDescriptor("C", new Version(1, 0), Compat, new Version(1, 0), Guid.NewGuid(), other);
            try
            {
                RegistryFilterList.AddExtension(ExtensionFilterType.Exclude, app, Compat, Ext);
                // Adding the same path twice still leaves one entry, as the next assertion shows.
                RegistryFilterList.AddExtension(ExtensionFilterType.Exclude, app, Compat, Ext);
                Assert.Equal(new[] { Ext }, RegistryFilterList.GetExtensions(ExtensionFilterType.Exclude, app, Compat));

                // The exclude predicate answers whether to keep a descriptor, so it returns false
                // for a listed one.
                Predicate<ExtensionDescriptor> exclude = FilterManager.GetExcludeFilter(app, Compat);
                Assert.False(exclude(listed));
                Assert.True(exclude(notListed));
                // No include list: everything passes.
                Assert.True(FilterManager.GetIncludeFilter(app, Compat)(notListed));

                RegistryFilterList.RemoveExtension(ExtensionFilterType.Exclude, app, Compat, Ext);
                Assert.True(FilterManager.GetExcludeFilter(app, Compat)(listed));
                // An empty application name is refused with ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => RegistryFilterList.AddExtension(ExtensionFilterType.Include, "", Compat, Ext));
            }
            finally { Clean(Registry.CurrentUser, @"SOFTWARE\Bentley\Extension Discovery\FilterLists", app); }
        }

        // SearchManager reads its providers once per application domain from the app config, so each
        // config runs in a domain of its own.
        static AppDomain DomainWithConfig(string config)
        {
            // ApplicationBase is the test assembly's folder, so the new domain loads the same
            // assemblies. The config file name also serves as the domain's friendly name.
            AppDomainSetup setup = new AppDomainSetup();
            string dir = Path.GetDirectoryName(typeof(ExtensionDiscoveryTests).Assembly.Location);
            setup.ApplicationBase = dir;
            setup.ConfigurationFile = Path.Combine(dir, config);
            return AppDomain.CreateDomain(config, null, setup);
        }

        /// <summary>
        /// Runs inside a child domain through DoCallBack, so it is static and exchanges only
        /// strings through GetData and SetData. Exceptions are caught and stored as text because
        /// the test reads the outcome from domain data.
        /// </summary>
        static void SearchThroughConfiguredProviders()
        {
            string category = (string)AppDomain.CurrentDomain.GetData("category");
            RegistryIndex.AddExtension(category, "1.0", Compat, "1.0", Ext);
            try
            {
                IList<string> found = SearchManager.FindExtensions(category, Compat);
                // The list is joined with "|" so it crosses the domain boundary as a single
                // string.
                AppDomain.CurrentDomain.SetData("found", found == null ? null : string.Join("|", found));
            }
            catch (Exception e)
            {
                // A provider lookup failure arrives as a TypeInitializationException, so the inner
                // exception's type and message carry the useful part.
                AppDomain.CurrentDomain.SetData("error", e.GetType().Name + ": " + e.InnerException?.GetType().Name + " " + e.InnerException?.Message);
            }
        }

        [Fact]
        public void SearchProvidersComeFromTheConfigSection()
        {
            string category = "EdTest" + Guid.NewGuid().ToString("N");
            AppDomain good = DomainWithConfig("Providers.config");
            AppDomain bad = DomainWithConfig("BadProvider.config");
            try
            {
                good.SetData("category", category);
                good.DoCallBack(SearchThroughConfiguredProviders);
                Assert.Null(good.GetData("error"));
                // The location comes back upper-cased.
                Assert.Equal(Ext.ToUpperInvariant(), good.GetData("found"));

                bad.SetData("category", category);
                bad.DoCallBack(SearchThroughConfiguredProviders);
                // A config that names an unknown provider class makes the search fail with this
                // exact text.
                Assert.Equal("TypeInitializationException: EnvironmentalException A SearchProvider named 'Bentley.ExtensionDiscovery.NoSuchSearch' was not found in 'Bentley.ExtensionDiscovery.dll'", bad.GetData("error"));
            }
            finally
            {
                // Unloading the domains discards the provider lists each one read. The index entry
                // was written from inside the child domains and is removed here.
                AppDomain.Unload(good);
                AppDomain.Unload(bad);
                CleanIndex(category);
            }
        }
    }
}
