using System;
using Xunit;
using EntryPoint10 = Bentley.Structural.Ism.EntryPoint_1_0.IsmEntryPoint;

namespace Bentley.Structural.Ism.EntryPoint_1_0.Tests
{
    public class EntryPointTests
    {
        [Fact]
        public void UnknownVersionOrInterfaceIsRefusedBeforeLoading()
        {
            Exception e = Assert.Throws<Exception>(() => EntryPoint10.GetInterface("IIsmApi", 6, 0));
            Assert.Equal("Could not create ISM interface 6.0", e.Message);
            Assert.Contains("version 6.0 is not supported", e.InnerException.Message);

            e = Assert.Throws<Exception>(() => EntryPoint10.GetInterface("IIsmApi", 4, 1));
            Assert.Contains("version 4.1 is not supported", e.InnerException.Message);

            e = Assert.Throws<Exception>(() => EntryPoint10.GetInterface("IIsmModel", 5, 0));
            Assert.Contains("\"IIsmModel\" version 5.0 is not supported", e.InnerException.Message);
        }

        [Fact]
        public void EachApiVersionAsksForItsOwnEntryPointPath()
        {
            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_3_0", null);
            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", null);
            Assert.False(Bentley.Structural.Ism.Api_3_0.IsmEntryPoint.IsIsmInstalled());
            Exception e = Assert.Throws<Exception>(() => Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.CheckIsmInstallation());
            Assert.StartsWith("\"ISM_ENTRYPOINT_PATH_5_0\" environment variable", e.Message);
            Assert.Equal(5, Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.ApiMajorVersion);

            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", typeof(EntryPoint10).Assembly.Location);
            try
            {
                // the 5.0 entry point finds 021 by the path and checks its GetInterface signature
                Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.CheckIsmInstallation();
                Assert.True(Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.IsIsmInstalled());
                Assert.False(Bentley.Structural.Ism.Api_3_0.IsmEntryPoint.IsIsmInstalled());
            }
            finally
            {
                Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", null);
            }
        }
    }
}
