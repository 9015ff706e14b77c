using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.GeometryNET.Common;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;
using Xunit;
using Point = Bentley.GeometryNET.DPoint3d;

namespace DgnODBCDriverTests
    {
    /// <summary>
    /// The driver as the ODBC host starts it: made by the bridge (049's Module1.NewDSIDriver), which loads it from
    /// beside itself, then environment, connection to a design file made through the platform's own calls (its
    /// default model with two pipes carrying Pipe instances), statement, data engine and a SELECT run on it.
    /// </summary>
    public class DgnODBCDriverTests : IDisposable
        {
        private readonly string m_folder = Path.Combine (Path.GetTempPath (), "dgnodbc-" + Guid.NewGuid ().ToString ("N"));
        private readonly string m_path;
        private readonly ECClass m_pipeClass = new ECClass ("Pipe");

        public DgnODBCDriverTests ()
            {
            Directory.CreateDirectory (m_folder);
            // The driver keeps one open file per file name, so each test has its own name.
            m_path = Path.Combine (m_folder, "plant-" + Guid.NewGuid ().ToString ("N").Substring (0, 8) + ".dgn");
            ECSchema schema = new ECSchema ("Plant", 1, 0, "plant");
            ECClass pipeClass = m_pipeClass;
            pipeClass.Add (new ECProperty ("Tag", ECObjects.StringType));
            pipeClass.Add (new ECProperty ("Length", ECObjects.DoubleType));
            schema.AddClass (pipeClass);
            new Bentley.ECObjects.Standards.BusinessKeySpecification ("Tag").ApplyTo (pipeClass);
            DgnFileStatus status;
            DgnDocument document = DgnDocument.CreateForNewFile (out status, m_path, null, -101, "plant", DgnDocument.CreateOption.Fail);
            using (DgnFileOwner owner = DgnFile.Create (document, DgnFileOpenMode.ReadWrite))
                {
                StatusInt forWrite, modelStatus;
                owner.DgnFile.LoadDgnFile (out forWrite);
                DgnModel model = owner.DgnFile.LoadRootModelById (out modelStatus, owner.DgnFile.DefaultModelId, true, false, false);
                foreach (double length in new[] { 10.0, 8.5 })
                    {
                    Element line = DgnCommonGeometry.IGeometryToElement (model, new LineSegment (new Point (0, 0, 0), new Point (length, 0, 0)));
                    line.AddToModel ();
                    IECInstance pipe = pipeClass.CreateInstance ();
                    pipe["Tag"].StringValue = "P-" + length;
                    pipe["Length"].DoubleValue = length;
                    DgnECManager.Manager.ObtainInstanceEnabler (owner.DgnFile, pipeClass).CreateInstanceOnElement (line, pipe, false);
                    }
                owner.DgnFile.ProcessChanges (DgnSaveReason.FileSave);
                }
            }

        public void Dispose ()
            {
            Directory.Delete (m_folder, true);
            }

        private static string BridgePath => Path.Combine (Path.GetDirectoryName (typeof (DgnODBCDriverTests).Assembly.Location), "DgnODBCBridge.dll");

        private static IDriver NewDriver (string bridgePath)
            {
            Type module = Assembly.LoadFile (bridgePath).GetType ("Module1");
            return (IDriver)module.GetMethod ("NewDSIDriver", BindingFlags.NonPublic | BindingFlags.Static).Invoke (null, null);
            }

        private IConnection Connect ()
            {
            IConnection connection = NewDriver (BridgePath).CreateEnvironment ().CreateConnection ();
            connection.Connect (new Dictionary<string, object> { { "DBF", m_folder }, { "imodel", m_path }, { "BaseClasses", "" }, { "QueryFolder", m_folder } });
            return connection;
            }

        /// <summary>Runs the statement (as often as asked, as a host runs a prepared one again) and reads its rows, each value as text.</summary>
        private static List<string> Select (IConnection connection, string sql, out List<string> columns, int runs = 1)
            {
            IQueryExecutor executor = connection.CreateStatement ().CreateDataEngine ().Prepare (sql);
            for (int run = 0; run < runs; run++)
                executor.Execute (null, null);
            IResultSet result = (IResultSet)executor.Results[0];
            columns = new List<string> ();
            foreach (IColumn column in result.SelectColumns)
                columns.Add (column.Name);
            List<string> rows = new List<string> ();
            while (result.Move (MoveDirection.Next, 0))
                {
                List<string> values = new List<string> ();
                for (int i = 0; i < result.SelectColumns.Count; i++)
                    {
                    object value;
                    result.GetData (i, 0, -1, out value);
                    values.Add (Convert.ToString (value, System.Globalization.CultureInfo.InvariantCulture));
                    }
                rows.Add (string.Join ("|", values));
                }
            return rows;
            }

        [Fact]
        public void SelectOnAnECClass_GivesItsInstancesAsRows ()
            {
            IConnection connection = Connect ();
            Assert.Equal (Path.GetFileName (m_path).Replace ('-', '_').Replace ('.', '_'), connection.GetProperty (ConnectionPropertyKey.DSI_CONN_CATALOG_NAME));

            List<string> columns;
            List<string> rows = Select (connection, "SELECT * FROM Pipe", out columns);
            Assert.Equal (new[] { "Tag", "Length", "Pipe_InstanceID" }, columns);
            Assert.Equal (2, rows.Count);
            Assert.StartsWith ("P-10|10|", rows[0]);
            Assert.StartsWith ("P-8.5|8.5|", rows[1]);

            // Chosen columns, the schema named as the class's, and a WHERE on a number or a string.
            Assert.Equal (new[] { "P-8.5" }, Select (connection, "SELECT Tag FROM Plant_01_00.Pipe WHERE Length = 8.5", out columns));
            Assert.Equal (new[] { "10" }, Select (connection, "SELECT Length FROM pipe WHERE Tag = 'P-10'", out columns));
            }

        [Fact]
        public void SavedQueryInTheQueryFolder_IsATable ()
            {
            Bentley.EC.Persistence.Query.ECQuery query = new Bentley.EC.Persistence.Query.ECQuery (m_pipeClass);
            query.SelectClause.SelectAllProperties = true;
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create (Path.Combine (m_folder, "Pipes.xml")))
                query.WriteXml (writer, null);

            List<string> columns;
            // A class of the file goes first; a name no class has is read from the query file of that name.
            List<string> rows = Select (Connect (), "SELECT * FROM pipes", out columns);
            Assert.Equal (new[] { "Length", "Tag", "Pipe_InstanceID" }, columns);
            Assert.Equal (2, rows.Count);
            Assert.StartsWith ("10|P-10|", rows[0]);
            }

        [Fact]
        public void UnknownTableOrColumnOrStatement_IsRefused ()
            {
            IConnection connection = Connect ();
            List<string> columns;
            DSIException e = Assert.Throws<DSIException> (() => Select (connection, "SELECT * FROM Valve", out columns));
            Assert.Equal (ErrorCode.DIAG_BASE_TABLE_OR_VIEW_MISSING, e.ErrorCode);
            Assert.Contains ("Valve", e.Message);
            Assert.Equal (ErrorCode.DIAG_COLUMN_MISSING, Assert.Throws<DSIException> (() => Select (connection, "SELECT Diameter FROM Pipe", out columns)).ErrorCode);
            Assert.Equal (ErrorCode.DIAG_SYNTAX_ERR_OR_ACCESS_VIOLATION, Assert.Throws<DSIException> (() => Select (connection, "DELETE FROM Pipe", out columns)).ErrorCode);
            }

        [Fact]
        public void ProvenanceAndBusinessKeyTables_NameTheFileAndTheKeys ()
            {
            IConnection connection = Connect ();
            List<string> columns;
            List<string> rows = Select (connection, "SELECT * FROM ProvenanceExtension", out columns);
            Assert.Equal (new[] { "ID", "Name", "Value" }, columns);
            Assert.Equal (new[] { Path.GetFileName (m_path) + "|CreationTime|" + File.GetCreationTime (m_path).ToShortDateString () }, rows);
            Assert.Equal (new[] { "Pipe|Tag" }, Select (connection, "SELECT * FROM BusinessKey", out columns));
            Assert.Equal (new[] { "Provenance is to be supported.|||||||" + DateTime.MinValue.ToString (System.Globalization.CultureInfo.InvariantCulture) }, Select (connection, "SELECT * FROM provenance", out columns));

            // Run again, each starts over before its first row.
            foreach (string table in new[] { "ProvenanceExtension", "BusinessKey", "provenance" })
                Assert.Equal (Select (connection, "SELECT * FROM " + table, out columns), Select (connection, "SELECT * FROM " + table, out columns, 2));
            }

        [Fact]
        public void TypeInfo_ListsTheTypesOfTheDriversColumns ()
            {
            IDataEngine engine = Connect ().CreateStatement ().CreateDataEngine ();
            List<string> names = new List<string> ();
            IResultSet all = engine.MakeNewMetadataResult (MetadataSourceID.TypeInfo, new List<object> { null }, "\\", "\"", false);
            while (all.Move (MoveDirection.Next, 0))
                {
                object name;
                all.GetData (0, 0, -1, out name);
                names.Add ((string)name);
                }
            Assert.Contains ("SQL_WVARCHAR", names);
            Assert.Contains ("SQL_DOUBLE", names);

            IResultSet one = engine.MakeNewMetadataResult (MetadataSourceID.TypeInfo, new List<object> { (short)SqlType.WVarChar }, "\\", "\"", false);
            Assert.True (one.Move (MoveDirection.Next, 0));
            object size;
            one.GetData (2, 0, -1, out size);
            Assert.Equal (255, size);
            Assert.False (one.Move (MoveDirection.Next, 0));
            }

        [Fact]
        public void ProcedureColumnsTags_MatchTheColumnsOfTheirResult ()
            {
            // The ADO.NET provider maps a metadata result's columns by this tag list, one tag a column, in order.
            IResultSet result = new DSIMetadataResultSet (Connect ().CreateStatement (), MetadataSourceID.ProcedureColumns, new DSIEmptyMetadataSource (), new List<Renbevia.DotNetDSI.DataEngine.Filters.IFilter> ());
            List<MetadataSourceColumnTag> tags = new List<MetadataSourceColumnTag> ();
            foreach (DSIMetadataColumn column in result.SelectColumns)
                tags.Add (column.Tag);
            Assert.Equal (tags, MetadataColumnTagFactory.GetSourceTags (MetadataSourceID.ProcedureColumns));
            }

        [Fact]
        public void ConnectWithoutTheDataFolder_IsRefused ()
            {
            IConnection connection = NewDriver (BridgePath).CreateEnvironment ().CreateConnection ();
            // The host hands its warning listener to the connection.
            connection.WarningListener = new HostWarnings ();
            Assert.Throws<DSIException> (() => connection.Connect (new Dictionary<string, object> { { "imodel", m_path }, { "BaseClasses", "" }, { "QueryFolder", "" } }));
            Assert.Throws<DSIException> (() => connection.UpdateConnectionSettings (new Dictionary<string, object> { { "imodel", m_path } }));

            // Asked for the settings it lacks with no design file named and no folder to choose one from, it asks for one.
            ConnectionSetting imodel = connection.UpdateConnectionSettings (new Dictionary<string, object> { { "DBF", Path.Combine (m_folder, "missing") } })["imodel"];
            Assert.True (imodel.IsRequired ());
            Assert.Equal (new object[] { "?" }, imodel.Values);
            }

        private class HostWarnings : IWarningListener
            {
            public void PostWarning (WarningCode code, int nativeErrorCode, string message) { }
            public void PostWarning (WarningCode code, int nativeErrorCode, string message, int rowNumber, int columnNumber) { }
            public void Dispose () { }
            }

        [Fact]
        public void BridgeWithoutTheDriverBesideIt_GivesNoDriver ()
            {
            string bridge = Path.Combine (m_folder, "DgnODBCBridge.dll");
            File.Copy (BridgePath, bridge);
            // Loaded from its own folder, where no driver assembly lies.
            Assert.Null (NewDriver (bridge));
            }
        }
    }
