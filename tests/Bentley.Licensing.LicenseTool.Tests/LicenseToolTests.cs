using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.ClientTests;
using Xunit;

namespace Bentley.Licensing.LicenseTool.Tests
{
    /// <summary>The tool's jobs. Its program is loaded by name when a job first runs, and reached by reflection.</summary>
    public static class ToolJobs
    {
        private static readonly Assembly s_tool = Assembly.Load("Bentley.Licensing.LicenseTool");

        private static object Get(object o, string name) => o.GetType().GetProperty(name).GetValue(o);

        private static void Set(object o, string name, object value) => o.GetType().GetProperty(name).SetValue(o, value);

        /// <summary>The products the reserve tab offers, as its loader reads them from the service.</summary>
        public static string AvailableProducts()
        {
            object loader = Activator.CreateInstance(s_tool.GetType("Bentley.Licensing.LicenseTool.Utils.ModelLoaders.AvailableProductLoader"), true);
            var rows = ((IEnumerable)loader.GetType().GetMethod("LoadData").Invoke(loader, null)).Cast<object>();
            return rows.Count() + " " + string.Join(",", rows.Select(r => Get(r, "Id")));
        }

        /// <summary>
        /// The reserve tab's view model as the tab makes it (it reads the Structural Enterprise products from the
        /// service), then the checkout its reserve command asks the service for, with a row's values: product, feature
        /// string, practitioner fields, and the days to the end date. Gives the structural products and the answer.
        /// </summary>
        public static string Reserve(int productId, string version, int days)
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            object viewModel = Activator.CreateInstance(s_tool.GetType("Bentley.Licensing.LicenseTool.ViewModels.ReserveLicenseViewModel"));
            object row = Activator.CreateInstance(s_tool.GetType("Bentley.Licensing.LicenseTool.Utils.Model.AvailableProduct"));
            Set(row, "Id", productId);
            Set(row, "FeatureString", "");

            // ReserveLicenseViewModel.OnReserveLicense checks the version and reports through WPF, which Mono lacks, so
            // its call to the service is made here with the same arguments.
            using (var api = new ServiceClientAPI())
            {
                int result = api.CheckOutLicense((int)Get(row, "Id"), version, (string)Get(row, "FeatureString"), (bool)Get(row, "CappedPractitioner"), (Guid)Get(row, "PractitionerLicenseId"), (uint)days, IntPtr.Zero);
                return $"{((IEnumerable)Get(viewModel, "StructuralProducts")).Cast<object>().Count()} {result}";
            }
        }

        /// <summary>
        /// The main window's Import Policy File after its file dialog (which needs WPF): the import it runs through the
        /// service, and the status bar's text when it ends.
        /// </summary>
        public static string ImportPolicyFile(string file)
        {
            object viewModel = Activator.CreateInstance(s_tool.GetType("Bentley.Licensing.LicenseTool.ViewModels.MainWindowViewModel"));
            Func<ServiceClientAPI, List<int>> import = api => api.ImportPolicyFile(file);
            ((Task)viewModel.GetType().GetMethod("ImportPolicy", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewModel, new object[] { import })).Wait();
            return (string)Get(viewModel, "StatusText");
        }
    }

    public class LicenseToolPagesTests
    {
        // Every page the tool's code loads (its main window, which App makes, among them) is compiled at that URI.
        [Fact]
        public void PagesAreCompiledAtTheUrisTheCodeLoads()
        {
            string[] pages = Wpf.Pages.Tests.CompiledPages.Of("Bentley.Licensing.LicenseTool.exe");
            Assert.Contains("/Bentley.Licensing.LicenseTool;component/src/views/mainwindow.xaml -> src/views/mainwindow.baml", pages);
            Assert.DoesNotContain(pages, p => p.EndsWith(" -> missing"));
        }
    }

    public class LicenseToolTests : IClassFixture<ServiceFixture>
    {
        private const string Jobs = "Bentley.Licensing.LicenseTool.Tests.ToolJobs";
        private readonly ServiceSession m_session;

        public LicenseToolTests(ServiceFixture fixture)
        {
            m_session = fixture.Session;
        }

        // Nobody is entitled here (the entitlement and licence-server stand-ins refuse): the reserve tab is offered
        // no product, and the checkout its reserve command asks for is refused (-1: not checked out, no overage asked).
        [Fact]
        public void CheckoutIsRefusedByTheService()
        {
            Assert.Equal("0 ", m_session.Run(Jobs, "AvailableProducts"));
            Assert.Equal("0 -1", m_session.Run(Jobs, "Reserve", 1000, "1.0.0.0", 3));
        }

        // A policy file that isn't there is reported as not found in the status bar.
        [Fact]
        public void ImportingAMissingPolicyFileReportsIt()
        {
            Assert.Equal("File not found", m_session.Run(Jobs, "ImportPolicyFile", "/tmp/no-such-policy-file.belic"));
        }

        // Without the service (its install location gone) the product list and the checkout fail with the client
        // API's error, which the tab reports.
        [Fact]
        public void WithoutTheServiceTheReserveTabFails()
        {
            m_session.SetInstalled(false);
            try
            {
                Assert.Equal("LicenseAPIException: LICENSE_SERVICE_NOT_INSTALLED", m_session.Run(Jobs, "AvailableProducts"));
                Assert.Equal("LicenseAPIException: LICENSE_SERVICE_NOT_INSTALLED", m_session.Run(Jobs, "Reserve", 1000, "1.0.0.0", 3));
            }
            finally
            {
                m_session.SetInstalled(true);
            }
        }
    }
}
