/*
 * Checks the Switchboard's process-wide services. Replacing the file-location provider is allowed
 * only as the flags permit, and the default is restored in the end. A singleton map can be
 * recorded once per AppDomain. The temporary file generator makes unique files and folders under
 * the current provider's temporary path. These tests change shared static state, which is why the
 * assembly attribute below runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bentley.FileLocations;
using Bentley.General;
using Xunit;

// Switchboard holds per-AppDomain state that the file-location tests share.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bentley.General.Tests
{
    public class SwitchboardTests
    {
        /// <summary>
        /// A provider with fixed names, used only for its identity; only its temporary path is
        /// real.
        /// </summary>
        class FixedLocations : IFileLocations
        {
            public string CommonApplicationDataPath { get { return "c"; } }
            public string LocalUserApplicationDataPath { get { return "l"; } }
            public string UserApplicationDataPath { get { return "u"; } }
            public string LocalUserTemporaryPath { get { return Path.GetTempPath(); } }
        }

        class MapSingleton : ISingletonMap
        {
            readonly Dictionary<object, object> m_data = new Dictionary<object, object>();
            public void SetData(object key, object value) { m_data[key] = value; }
            /// <summary>
            /// A missing key gives null.
            /// </summary>
            public object GetData(object key) { object v; m_data.TryGetValue(key, out v); return v; }
        }

        [Fact]
        public void FileLocationProviderIsReplacedOnlyAsAsked()
        {
            // The default provider is recognised by its type name, as that type is not referenced
            // here.
            IFileLocations standard = Switchboard.StandardFileLocations;
            Assert.Equal("DefaultFileLocations", standard.GetType().Name);
            var first = new FixedLocations();
            var second = new FixedLocations();
            try
            {
                // Each call returns the provider in effect afterwards. With both flags false, the
                // default stays.
                Assert.Same(standard, Switchboard.SetStandardFileLocations(first, false, false));
                // The second argument set to true lets first replace the default.
                Assert.Same(first, Switchboard.SetStandardFileLocations(first, true, false));
                // The default may be replaced, another provider only with replaceAny.
                Assert.Same(first, Switchboard.SetStandardFileLocations(second, true, false));
                // The third argument set to true replaces any provider, so second takes over.
                Assert.Same(second, Switchboard.SetStandardFileLocations(second, false, true));
                Assert.Same(second, Switchboard.StandardFileLocations);
            }
            finally
            {
                // Passing null with the third argument true restores the default, as the check
                // below shows. It sits in the finally block so later tests see the default.
                Switchboard.SetStandardFileLocations(null, false, true);
            }
            Assert.Equal("DefaultFileLocations", Switchboard.StandardFileLocations.GetType().Name);
        }

        [Fact]
        public void SingletonMapIsRecordedOncePerAppDomain()
        {
            var map = new MapSingleton();
            // A map can be recorded once. The second call throws and the first map stays in place.
            Switchboard.RecordProcessSingletonMapInCurrentAppDomain(map);
            // Data set through Switchboard.SingletonMap lands in the recorded map.
            Switchboard.SingletonMap.SetData("key", 42);
            Assert.Equal(42, map.GetData("key"));
            Assert.Throws<InvalidOperationException>(() => Switchboard.RecordProcessSingletonMapInCurrentAppDomain(new MapSingleton()));
            Assert.Same(map, Switchboard.SingletonMap);
        }

        [Fact]
        public void TempGeneratorMakesUniqueFilesAndFolders()
        {
            string temp = Switchboard.StandardFileLocations.LocalUserTemporaryPath;
            Assert.True(Directory.Exists(temp));
            // Each call creates a new file in temp/GeneralTests whose name starts with the prefix,
            // so two calls give two existing files.
            string file1 = TempGenerator.GetUniqueFileName("GeneralTests", "bgt");
            string file2 = TempGenerator.GetUniqueFileName("GeneralTests", "bgt");
            // Creates a folder, not a file, under the same subfolder.
            string folder = TempGenerator.GetUniqueSubFolderName("GeneralTests", "bgt");
            try
            {
                Assert.NotEqual(file1, file2);
                Assert.True(File.Exists(file1) && File.Exists(file2));
                Assert.Equal(Path.Combine(temp, "GeneralTests"), Path.GetDirectoryName(file1));
                Assert.StartsWith("bgt", Path.GetFileName(file1));
                Assert.True(Directory.Exists(folder) && !File.Exists(folder));
            }
            finally
            {
                File.Delete(file1); File.Delete(file2); Directory.Delete(folder);
            }
        }

        [Fact]
        public void TempGeneratorRejectsLongOrMissingPrefix()
        {
            // The four-character prefix "long" is refused where the three-character "bgt" is
            // accepted, and null arguments are refused.
            Assert.Throws<ArgumentException>(() => TempGenerator.GetUniqueFileName("GeneralTests", "long"));
            Assert.Throws<ArgumentException>(() => TempGenerator.GetUniqueFileName(null, null));
        }
    }
}
