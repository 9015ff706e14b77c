using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Xunit;

namespace Bentley.ECSystem.Tests
    {
    public interface ITestExtension
        {
        string Name { get; }
        }

    [ECExtension]
    public class TestExtension : ITestExtension
        {
        public string Name { get { return "found"; } }
        }

    // Implements the interface but carries no [ECExtension]: the directory leaves it out.
    public class UnmarkedExtension : ITestExtension
        {
        public string Name { get { return "unmarked"; } }
        }

    public class ECSystemTests
        {
        [Fact]
        public void ExtensionDirectoryFindsMarkedTypesOfTheTestAssembly ()
            {
            Assert.Equal (new[] { typeof (TestExtension) }, ExtensionDirectory.GetImplementationsOf (typeof (ITestExtension)));
            ITestExtension shared = ExtensionDirectory.GetSharedImplementationsOf<ITestExtension> ().Single ();
            Assert.Equal ("found", shared.Name);
            Assert.Same (shared, ExtensionDirectory.GetSharedImplementationsOf<ITestExtension> ().Single ());
            }

        [Fact]
        public void ClosedSessionRefusesUseAndDisposesItsContainers ()
            {
            ECSession session = SessionManager.CreateSession ();
            session["key"] = "value";
            var container = new PageableContainer<int> (session, 3, 2, new ListBasedRandomCursorDataSupplier<int> (new List<int> { 1, 2, 3 }));

            SessionManager.CloseSession (session);

            Assert.False (session.IsValid);
            Assert.True (container.Disposed);
            InvalidSessionException e = Assert.Throws<InvalidSessionException> (() => session["key"]);
            Assert.Equal ("The current session has expired", e.Message);
            }

        [Fact]
        public void OpeningARepositoryOfAnUnknownPluginIsRefused ()
            {
            ECSession session = SessionManager.CreateSession ();
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService ();

            Assert.False (service.IsProviderRegistered ("NoSuchPlugin"));
            Assert.Throws<ProviderNotFoundException> (() => service.Open (session, "NoSuchPlugin", Path.GetTempPath (), null, null));
            SessionManager.CloseSession (session);
            }

        [Fact]
        public void UnhandledFailureWithoutExceptionReportsItsError ()
            {
            var result = new ExecutionResult<string> (new List<ECOperation> (), null, new ExecutionError ("Disk full", -1), "Test.Plugin");

            var e = Assert.Throws<BatchExecutionTerminatedException> (() => new BatchExecutionController<string> (false).RaiseExecutionResultAvailable (result));
            Assert.Contains ("Disk full", e.Message);
            }

        [Fact]
        public void PageableContainerPagesThroughItsSupplier ()
            {
            ECSession session = SessionManager.CreateSession ();
            List<int> items = Enumerable.Range (0, 25).ToList ();
            using (var container = new PageableContainer<int> (session, items.Count, 10, new ListBasedRandomCursorDataSupplier<int> (items)))
                {
                Assert.Equal (3, container.PageCount);
                Assert.Equal (Enumerable.Range (0, 10), container.ElementsInCurrentPage);
                container.NextPage ();
                Assert.Equal (1, container.CurrentPage);
                Assert.Equal (Enumerable.Range (10, 10), container.ElementsInCurrentPage);
                container.LastPage ();
                Assert.Equal (Enumerable.Range (20, 5), container.ElementsInCurrentPage);
                Assert.Equal (22, container[2]);
                Assert.Equal (7, container.GetElement (7));
                Assert.Equal (items, container.ElementsInAllPages);
                }
            SessionManager.CloseSession (session);
            }
        }
    }
