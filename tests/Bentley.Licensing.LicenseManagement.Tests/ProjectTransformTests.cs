using System;
using System.Diagnostics;
using Bentley.Licensing.LicenseManagement.Utils;
using Xunit;

namespace Bentley.Licensing.LicenseManagement.Tests
{
    public class ProjectTransformTests
    {
        // A running usage moved to a project ends; a new usage carries on under the project, and
        // the service's window record follows it. An unknown usage gets no window. (The SIDs are
        // given: Mono has no account database to look them up in.)
        [Fact]
        public void UsageMovesToProjectAsNewUsage()
        {
            var manager = LicenseManager.GetManager();
            var usage = new UsageRecord
            {
                UsageId = Guid.NewGuid(), ProductId = 1001, Version = "1.0.0.0", FeatureString = "",
                StartTime = DateTime.UtcNow, EndTime = DateTime.UtcNow.AddMinutes(30),
                UserName = HostInfo.GetUserName(), UserSID = "S-1-5-21-1-2-3-1001", MachineName = HostInfo.GetMachineName(),
                MachineSID = "S-1-5-21-1-2-3", ProcessId = Process.GetCurrentProcess().Id, SessionId = Guid.NewGuid(),
                ProductType = ProductType.Desktop, ReportPathType = ReportPathType.Standard, UsageType = "Production", EntitlementProjectId = Guid.Empty.ToString()
            };
            manager.RecordUsage(usage, LicenseStatus.Ok);
            Assert.True(manager.UpdateWindowHandle(usage.UsageId, new IntPtr(42), usage.ProcessId));
            var project = Guid.NewGuid();

            var moved = manager.ProjectTransform(usage.UsageId, project, ProductType.Desktop);

            Assert.NotEqual(usage.UsageId, moved.Item1);
            Assert.Equal(project, manager.GetUsageProjectId(moved.Item1));
            Assert.True(manager.IsActiveUsage(moved.Item1));
            Assert.False(manager.IsActiveUsage(usage.UsageId));
            Assert.Equal(new IntPtr(42), manager.GetWindowHandleDict[moved.Item1].Item1);
            Assert.False(manager.UpdateWindowHandle(Guid.NewGuid(), new IntPtr(42), usage.ProcessId));
        }
    }
}
