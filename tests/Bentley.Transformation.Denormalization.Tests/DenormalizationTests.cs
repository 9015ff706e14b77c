using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Transformation.Denormalization;
using Xunit;

namespace Bentley.Transformation.Denormalization.Tests
    {
    /// <summary>
    /// A transformation file run over an FSR repository: the configured class's instances become DataTable rows
    /// with the renamed property columns, the class-name column and a computed column.
    /// </summary>
    public class DenormalizationTests : IDisposable
        {
        private const string PluginId = "Bentley.FsrECPlugin";
        private const string SchemaXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ECSchema schemaName=""DenormTest"" nameSpacePrefix=""dt"" version=""01.00"" xmlns=""http://www.bentley.com/schemas/Bentley.ECXML.2.0"">
  <ECClass typeName=""Widget"" isDomainClass=""True"">
    <ECProperty propertyName=""Name"" typeName=""string"" />
    <ECProperty propertyName=""Size"" typeName=""int"" />
  </ECClass>
</ECSchema>";
        private static string TransformationXml (string className) => @"<?xml version=""1.0"" encoding=""utf-8""?>
<Transformation>
  <Name>Report</Name>
  <DenormalizationSettings>
    <Name>Widgets</Name>
    <ShowTimeStamps>false</ShowTimeStamps>
    <CustomHeaders><Name>DoubleSize</Name><Expression>WidgetSize * 2</Expression><AfterPivot>true</AfterPivot></CustomHeaders>
    <DenormalizationTree>
      <ClassData>
        <Name>" + className + @"</Name>
        <Schema>DenormTest</Schema>
        <ShowClassName>true</ShowClassName>
        <ClassNameLabel>Kind</ClassNameLabel>
        <Properties><Name>Name</Name><TargetName>WidgetName</TargetName><Selected>true</Selected></Properties>
        <Properties><Name>Size</Name><TargetName>WidgetSize</TargetName><Selected>true</Selected></Properties>
      </ClassData>
    </DenormalizationTree>
  </DenormalizationSettings>
</Transformation>";

        private readonly string m_root = Path.Combine (Path.GetTempPath (), "denorm_" + Guid.NewGuid ().ToString ("N"));
        private readonly ECSession m_session = SessionManager.CreateSession ();

        public void Dispose ()
            {
            SessionManager.CloseSession (m_session);
            Directory.Delete (m_root, true);
            }

        /// <summary>Creates an FSR repository with the test schema and two widgets, and opens it.</summary>
        private RepositoryConnection OpenRepositoryWithWidgets ()
            {
            RepositoryConnectionService connections = RepositoryConnectionServiceFactory.GetService ();
            PersistenceService persistence = PersistenceServiceFactory.GetService ();
            Directory.CreateDirectory (m_root);
            IECInstance properties = connections.GetCreationProperties (m_session, PluginId, null).Single ().CreateInstance ();
            properties["Location"].StringValue = m_root;
            connections.Create (m_session, PluginId, properties, null);
            File.WriteAllText (Path.Combine (m_root, "FSR", "DenormTest.01.00.ecschema.xml"), SchemaXml);
            RepositoryConnection connection = connections.Open (m_session, PluginId, m_root, null, null);

            IECClass widget = persistence.LocateSchema (connection, "DenormTest.01.00", SchemaMatchType.Exact)["Widget"];
            using (ChangeSet changeSet = new ChangeSet ())
                {
                foreach (int size in new[] { 10, 20 })
                    {
                    IECInstance instance = widget.CreateInstance ();
                    instance.InstanceId = "w" + size;
                    instance["Name"].StringValue = "widget " + size;
                    instance["Size"].IntValue = size;
                    changeSet.Add (instance, ChangeSetElementState.New);
                    }
                persistence.CommitChangeSet (connection, changeSet);
                }
            return connection;
            }

        private string WriteTransformation (string className)
            {
            string file = Path.Combine (m_root, className + ".transform.xml");
            File.WriteAllText (file, TransformationXml (className));
            return file;
            }

        [Fact]
        public void TransformationFile_DenormalizesInstancesToDataTable ()
            {
            RepositoryConnection connection = OpenRepositoryWithWidgets ();
            Result result = new Result (connection, WriteTransformation ("Widget"), "Widgets");

            DataTable table = result.GetTable ();

            Assert.Equal (new[] { "WidgetName", "WidgetSize", "Kind", "DoubleSize" }, table.Columns.Cast<DataColumn> ().Select (c => c.ColumnName));
            List<string> rows = table.Rows.Cast<DataRow> ().Select (r => string.Join ("|", r.ItemArray)).OrderBy (s => s).ToList ();
            Assert.Equal (new[] { "widget 10|10|Widget|20", "widget 20|20|Widget|40" }, rows);
            }

        [Fact]
        public void TwoExpressionsOfOneName_ShareOneColumn ()
            {
            RepositoryConnection connection = OpenRepositoryWithWidgets ();
            string file = WriteTransformation ("Widget");
            File.WriteAllText (file, File.ReadAllText (file).Replace ("</CustomHeaders>", "</CustomHeaders><CustomHeaders><Name>DoubleSize</Name><Expression>WidgetSize + WidgetSize</Expression><AfterPivot>true</AfterPivot></CustomHeaders>"));

            DataTable table = new Result (connection, file, "Widgets").GetTable ();

            Assert.Equal (new[] { "WidgetName", "WidgetSize", "Kind", "DoubleSize" }, table.Columns.Cast<DataColumn> ().Select (c => c.ColumnName));
            Assert.Equal (new[] { "20", "40" }, table.Rows.Cast<DataRow> ().Select (r => r["DoubleSize"].ToString ()).OrderBy (s => s));
            }

        [Fact]
        public void ColumnNamesDifferingOnlyInCase_LeaveLaterColumnsTheirOwnValues ()
            {
            RepositoryConnection connection = OpenRepositoryWithWidgets ();
            string file = WriteTransformation ("Widget");
            File.WriteAllText (file, File.ReadAllText (file).Replace ("<ClassNameLabel>Kind</ClassNameLabel>", "<ClassNameLabel>widgetname</ClassNameLabel>"));

            DataTable table = new Result (connection, file, "Widgets").GetTable ();

            Assert.Equal (new[] { "WidgetName", "WidgetSize", "DoubleSize" }, table.Columns.Cast<DataColumn> ().Select (c => c.ColumnName));
            Assert.Equal (new[] { "20", "40" }, table.Rows.Cast<DataRow> ().Select (r => r["DoubleSize"].ToString ()).OrderBy (s => s));
            }

        [Fact]
        public void TransformationNamingAClassTheRepositoryLacks_IsRefused ()
            {
            RepositoryConnection connection = OpenRepositoryWithWidgets ();
            string file = WriteTransformation ("Gadget");

            InvalidOperationException e = Assert.Throws<InvalidOperationException> (() => new Result (connection, file, "Widgets"));
            Assert.Contains ("DenormTest:Gadget", e.Message);
            }
        }
    }
