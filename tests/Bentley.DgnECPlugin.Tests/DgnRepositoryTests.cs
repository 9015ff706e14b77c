using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.DgnECPlugin;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.GeometryNET.Common;
using Xunit;
using Point = Bentley.GeometryNET.DPoint3d;

namespace DgnECPluginTests
    {
    /// <summary>
    /// A design file made through the platform's own calls (a model, two elements with EC instances on them, saved),
    /// opened as an EC repository through the repository connection service, which finds the plug-in's providers, and
    /// its instances listed through the persistence service.
    /// </summary>
    public class DgnRepositoryTests : IDisposable
        {
        private const string PluginId = "Bentley.DgnECPlugin3";
        private readonly string m_folder = Path.Combine (Path.GetTempPath (), "dgnecplugin-" + Guid.NewGuid ().ToString ("N"));
        private readonly string m_path;
        private readonly ECClass m_pipe = new ECClass ("Pipe");
        private readonly List<ECSession> m_sessions = new List<ECSession> ();

        public DgnRepositoryTests ()
            {
            Directory.CreateDirectory (m_folder);
            m_path = Path.Combine (m_folder, "plant.dgn");
            ECSchema schema = new ECSchema ("Plant", 1, 0, "plant");
            m_pipe.Add (new ECProperty ("Tag", ECObjects.StringType));
            m_pipe.Add (new ECProperty ("Length", ECObjects.DoubleType));
            schema.AddClass (m_pipe);
            MakeDesignFile ();
            }

        public void Dispose ()
            {
            m_sessions.ForEach (SessionManager.CloseSession);
            Directory.Delete (m_folder, true);
            }

        private static RepositoryConnectionService Connections => RepositoryConnectionServiceFactory.GetService ();
        private static PersistenceService Persistence => PersistenceServiceFactory.GetService ();

        private ECSession NewSession ()
            {
            ECSession session = SessionManager.CreateSession ();
            m_sessions.Add (session);
            return session;
            }

        private void AddPipe (DgnFile file, DgnModel model, double length, string tag)
            {
            Element line = DgnCommonGeometry.IGeometryToElement (model, new LineSegment (new Point (0, 0, 0), new Point (length, 0, 0)));
            Assert.Equal (StatusInt.Success, line.AddToModel ());
            IECInstance pipe = m_pipe.CreateInstance ();
            pipe["Tag"].StringValue = tag;
            pipe["Length"].DoubleValue = length;
            Assert.NotNull (DgnECManager.Manager.ObtainInstanceEnabler (file, m_pipe).CreateInstanceOnElement (line, pipe, false));
            }

        /// <summary>Creates the file, adds the "Piping" model and its two pipes, and saves it.</summary>
        private void MakeDesignFile ()
            {
            DgnFileStatus status;
            DgnDocument document = DgnDocument.CreateForNewFile (out status, m_path, null, -101, "plant", DgnDocument.CreateOption.Fail);
            Assert.Equal (DgnFileStatus.Success, status);
            using (DgnFileOwner owner = DgnFile.Create (document, DgnFileOpenMode.ReadWrite))
                {
                StatusInt forWrite;
                Assert.Equal (DgnFileStatus.Success, owner.DgnFile.LoadDgnFile (out forWrite));
                DgnModelStatus modelStatus;
                DgnModel model = owner.DgnFile.CreateNewModel (out modelStatus, "Piping", true);
                Assert.Equal (DgnModelStatus.Success, modelStatus);
                AddPipe (owner.DgnFile, model, 10, "P-101");
                AddPipe (owner.DgnFile, model, 8.5, "P-102");
                Assert.Equal (StatusInt.Success, owner.DgnFile.ProcessChanges (DgnSaveReason.FileSave));
                }
            }

        private static List<IECInstance> Query (RepositoryConnection connection, ECQuery query)
            {
            using (QueryResults results = Persistence.ExecuteQuery (connection, query, -1))
                return results.ElementsInAllPages.ToList ();
            }

        [Fact]
        public void DesignFileModel_ListsItsElementsInstancesAsARepository ()
            {
            RepositoryConnection connection = Connections.Open (NewSession (), PluginId, m_path + "::Piping", null, null);
            Assert.Equal (PluginId, connection.RepositoryIdentifier.ECPluginID);

            IECSchema schema = Persistence.LocateSchema (connection, "Plant.01.00", SchemaMatchType.Exact);
            Assert.NotNull (schema);
            ECQuery query = new ECQuery (schema["Pipe"]);
            query.SelectClause.SelectAllProperties = true;
            List<IECInstance> pipes = Query (connection, query);
            Assert.Equal (new[] { "P-101", "P-102" }, pipes.Select (p => p["Tag"].StringValue).OrderBy (t => t));
            Assert.Equal (8.5, pipes.Single (p => p["Tag"].StringValue == "P-102")["Length"].DoubleValue);

            // The where criteria select among the instances.
            query.WhereClause.Add (new PropertyExpression (RelationalOperator.GT, schema["Pipe"]["Length"], 9.0));
            Assert.Equal ("P-101", Query (connection, query).Single ()["Tag"].StringValue);

            Connections.Close (connection, null);
            Assert.Throws<ClosedRepositoryException> (() => DgnECPersistenceProvider.Instance.GetSchema (connection, "Plant.01.00"));
            }

        [Fact]
        public void ChangesCommittedThroughTheRepository_AreSavedOnTheElements ()
            {
            RepositoryConnection connection = Connections.Open (NewSession (), PluginId, m_path + "::Piping", null, null);
            IECClass pipeClass = Persistence.LocateSchema (connection, "Plant.01.00", SchemaMatchType.Exact)["Pipe"];
            ECQuery query = new ECQuery (pipeClass);
            query.SelectClause.SelectAllProperties = true;
            List<IECInstance> pipes = Query (connection, query);
            IDgnECInstance p101 = (IDgnECInstance)pipes.Single (p => p["Tag"].StringValue == "P-101");
            IECInstance p102 = pipes.Single (p => p["Tag"].StringValue == "P-102");
            ElementId p101Element = p101.Element.ElementId;

            // A new instance goes onto the element that the program names for it.
            DgnECPluginHelper.SetElementForInstanceDelegate (connection, (instance, operation) => p101.Element);
            IECInstance insulation = pipeClass.CreateInstance ();
            insulation["Tag"].StringValue = "P-101-I";
            insulation["Length"].DoubleValue = 10;
            p102["Length"].DoubleValue = 9.25;
            using (ChangeSet changeSet = new ChangeSet ())
                {
                changeSet.Add (insulation, ChangeSetElementState.New);
                changeSet.Add (p102, ChangeSetElementState.Modified);
                Persistence.CommitChangeSet (connection, changeSet);
                }
            Connections.Close (connection, null);

            RepositoryConnection reopened = Connections.Open (NewSession (), PluginId, m_path + "::Piping", null, null);
            List<IECInstance> saved = Query (reopened, query);
            Assert.Equal (new[] { "P-101", "P-101-I", "P-102" }, saved.Select (p => p["Tag"].StringValue).OrderBy (t => t));
            Assert.Equal (p101Element, ((IDgnECInstance)saved.Single (p => p["Tag"].StringValue == "P-101-I")).Element.ElementId);
            Assert.Equal (9.25, saved.Single (p => p["Tag"].StringValue == "P-102")["Length"].DoubleValue);
            }

        [Fact]
        public void MissingFileOrModel_IsNotFound ()
            {
            ECSession session = NewSession ();
            Assert.Throws<LocationNotFoundException> (() => Connections.Open (session, PluginId, Path.Combine (m_folder, "missing.dgn"), null, null));
            Assert.Throws<LocationNotFoundException> (() => Connections.Open (session, PluginId, m_path + "::NoSuchModel", null, null));
            // The default model of the file exists but holds no elements.
            RepositoryConnection connection = Connections.Open (session, PluginId, m_path, null, null);
            ECQuery query = new ECQuery (Persistence.LocateSchema (connection, "Plant.01.00", SchemaMatchType.Exact)["Pipe"]);
            Assert.Empty (Query (connection, query));
            }

        [Fact]
        public void ClassTheFileDoesNotKeep_IsUnknownToTheRepository ()
            {
            RepositoryConnection connection = Connections.Open (NewSession (), PluginId, m_path + "::Piping", null, null);
            Assert.Null (DgnECPersistenceProvider.Instance.GetSchema (connection, "Valves.01.00"));

            ECSchema other = new ECSchema ("Valves", 1, 0, "valves");
            ECClass valve = new ECClass ("Valve");
            other.AddClass (valve);
            Assert.Empty (Query (connection, new ECQuery (valve)));
            }

        [Fact]
        public void NullClass_GetsThePolicyForAnyClass ()
            {
            RepositoryConnection connection = Connections.Open (NewSession (), PluginId, m_path + "::Piping", null, null);
            PersistenceServicePolicy policy = new PersistenceServicePolicy ();
            DgnECPersistenceProvider.Instance.GetClassPolicy (policy, connection, null,
                new[] { PersistenceServicePolicy.PolicyAssertionNames.Insertable, PersistenceServicePolicy.PolicyAssertionNames.Updateable }, null);
            Assert.NotNull (policy.Insertable);
            Assert.NotNull (policy.Updateable);
            }
        }
    }
