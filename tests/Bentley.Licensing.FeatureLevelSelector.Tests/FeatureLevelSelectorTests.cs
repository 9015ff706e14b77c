using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Bentley.Licensing.Client.API.V1;
using Common.Logging;
using Common.Logging.Simple;
using Bentley.Licensing.ClientTests;
using Xunit;

namespace Bentley.Licensing.FeatureLevelSelector.Tests
{
    /// <summary>
    /// The selector's jobs. Its program is loaded by name when a job first runs (see ServiceSession.Start), and its
    /// view model is reached by reflection.
    /// </summary>
    public static class SelectorJobs
    {
        private static readonly CapturingLoggerFactoryAdapter s_log = new CapturingLoggerFactoryAdapter();
        private static readonly Assembly s_selector = Assembly.Load("Bentley.Licensing.FeatureLevelSelector");

        private sealed class Vm
        {
            private readonly object m_vm;
            public Vm(object vm) { m_vm = vm; }
            public object Get(string name) => m_vm.GetType().GetProperty(name).GetValue(m_vm);
            public void Set(string name, object value) => m_vm.GetType().GetProperty(name).SetValue(m_vm, value);
            public object Call(string name, params object[] args) => m_vm.GetType().GetMethod(name).Invoke(m_vm, args);
            public object Object => m_vm;
        }

        private static Vm NewViewModel()
        {
            // The view model is made on the UI thread (it takes that thread's synchronization context).
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            LogManager.Adapter = s_log;
            s_log.Clear();
            return new Vm(Activator.CreateInstance(s_selector.GetType("Bentley.Licensing.FeatureLevelSelector.ViewModels.FeatureLevelSelectorViewModel")));
        }

        private static Vm NewProduct(int id, string featureString, int quantity) =>
            new Vm(Activator.CreateInstance(s_selector.GetType("Bentley.Licensing.FeatureLevelSelector.ViewModels.ProductViewModel"),
                new Bentley.Licensing.Client.API.V1.ContractProductInfo { Id = id, Name = "Product " + id, FeatureString = featureString, Quantity = quantity }));

        private static string Errors() => string.Join(";", s_log.LoggerEvents.Where(e => e.Level >= LogLevel.Warn).Select(e => e.RenderedMessage.Split('\n')[0]));

        /// <summary>The selector's start and its list: who is signed in, the reset mode, and the products it offers.</summary>
        public static string SelectorList(bool start)
        {
            var vm = NewViewModel();
            if (start)
                vm.Call("init");
            vm.Call("RetrieveFeatureLevels");
            return $"{vm.Get("FlsResetModeVisible")} {vm.Get("ProductCount")} [{Errors()}]";
        }

        /// <summary>Saves the given row as the product's default feature level; gives the row's mark and what the service then holds.</summary>
        public static string SetDefault(string featureString, int quantity, bool checkedOut)
        {
            var vm = NewViewModel();
            var product = NewProduct(1000, featureString, quantity);
            product.Set("IsCheckedOut", checkedOut);
            ((System.Collections.IList)vm.Get("Products")).Add(product.Object);
            vm.Call("SetDefaultFeatureLevel", product.Object);
            using (var api = new ServiceClientAPI())
                return $"{product.Get("IsSelectedDefault")} {api.GetFeatureLevelString(1000, false)}";
        }

        /// <summary>The rows each licence filter shows, from an owned (quantity 2) and a subscription (quantity 0) row.</summary>
        public static string Filters()
        {
            var vm = NewViewModel();
            var rows = (System.Collections.IList)vm.Get("Products");
            rows.Add(NewProduct(1000, "owned", 2).Object);
            rows.Add(NewProduct(1001, "subscription", 0).Object);
            var filters = (System.Collections.IList)vm.Get("LicenseFilters");
            return string.Join(" ", filters.Cast<object>().Select(f =>
            {
                vm.Set("SelectedFilter", f);
                return string.Join(",", ((System.Collections.IEnumerable)vm.Get("FilteredProducts")).Cast<object>().Select(r => new Vm(r).Get("FeatureString")));
            }));
        }
    }

    public class FeatureLevelSelectorTests : IClassFixture<ServiceFixture>
    {
        private const string Jobs = "Bentley.Licensing.FeatureLevelSelector.Tests.SelectorJobs";
        private readonly ServiceSession m_session;

        public FeatureLevelSelectorTests(ServiceFixture fixture)
        {
            m_session = fixture.Session;
        }

        // Nobody is entitled here (the entitlement service's stand-in refuses), so the service offers the selector no
        // product: the list is empty and nothing failed; there is no reset mode to show.
        [Fact]
        public void SelectorListFromTheServiceIsEmpty()
        {
            Assert.Equal("False 0 []", m_session.Run(Jobs, "SelectorList", true));
        }

        // Without the service (its install location gone) the list fails: the failure is logged, the list stays empty.
        [Fact]
        public void SelectorListWithoutTheServiceLogsTheFailure()
        {
            m_session.SetInstalled(false);
            try
            {
                Assert.StartsWith("False 0 [Error importing policy file", m_session.Run(Jobs, "SelectorList", false));
            }
            finally
            {
                m_session.SetInstalled(true);
            }
        }

        // A row with a quantity is saved in the service as the product's default (lower case) and marked; a row with
        // no quantity, or one whose product is checked out, is not saved.
        [Fact]
        public void DefaultFeatureLevelIsSavedOnlyForAnOwnedRowThatIsNotCheckedOut()
        {
            string saved = "Level" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal("True " + saved.ToLowerInvariant(), m_session.Run(Jobs, "SetDefault", saved, 1, false));
            Assert.Equal("False " + saved.ToLowerInvariant(), m_session.Run(Jobs, "SetDefault", "Unowned", 0, false));
            Assert.Equal("False " + saved.ToLowerInvariant(), m_session.Run(Jobs, "SetDefault", "CheckedOut", 3, true));
        }

        // All shows every row, Perpetual the owned one, Subscription the one with no quantity.
        [Fact]
        public void LicenseFiltersSplitOwnedAndSubscriptionRows()
        {
            Assert.Equal("owned,subscription owned subscription", m_session.Run(Jobs, "Filters"));
        }
    }
}
