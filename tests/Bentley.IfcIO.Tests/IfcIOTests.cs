using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley;
using Bentley.Collections;
using Bentley.DgnPlatform.Store;
using Bentley.EC.Persistence;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ustn;
using Xunit;

namespace Bentley.IfcIO.Tests
{
    public unsafe class IfcIOTests : IDisposable
    {
        const string Transform =
            "<EXPRESSMapping>" +
            "<ClassMapItem internal='Wall' external='IfcWall' />" +
            "<PropertyMapItem internal='Label' external='Name' />" +
            "<PropertyMapItem internal='GlobalId' method='MakeStringGlobalId' />" +
            "<ReferenceMapItem internal='WallInStorey' external='ContainedIn' />" +
            "<ClassMapItem internal='Window' external='Ifc Window' />" +
            "<ClassMapItem internal='Storey' external='IfcBuildingStorey' />" +
            "<PropertyMapItem internal='Label' external='LongName' />" +
            "<ReferenceListMapItem internal='StoreyHasWalls' external='Elements' />" +
            "<ClassMapItem internal='Column' external='IfcMember' where='PredefinedType=COLUMN' />" +
            "<ClassMapItem internal='Brace' external='IfcMember' where='PredefinedType=BRACE' />" +
            "</EXPRESSMapping>";

        readonly string m_dir = Path.Combine(Path.GetTempPath(), "ifcio-" + Guid.NewGuid().ToString("N"));
        readonly ModelData m_model;
        readonly IntPtr m_modelRef;
        readonly IECSchema m_schema;
        readonly string m_transformFile;

        public IfcIOTests()
        {
            Directory.CreateDirectory(m_dir);
            // The host starts EC XAttribute storage before any add-in reads into a design file.
            Bentley.ECXAttributes.ECXAttributes.Initialize();
            // The DGN EC plug-in stand-in opens a connection location as the design file open under that name; the
            // writer's location names the cache passed beside it, so the test's file is opened under that name.
            m_model = DesignFileData.Create(DGNECPlugin.DgnECPersistence.ConnectionLocation_DgnCacheP_as_IntPtr).Models[0];
            m_modelRef = (IntPtr)DgnModelRef.FromModel(m_model);
            m_schema = MakeSchema();
            m_transformFile = Path.Combine(m_dir, "transform.xml");
            File.WriteAllText(m_transformFile, Transform);
        }

        public void Dispose() { Directory.Delete(m_dir, true); }

        static IECSchema MakeSchema()
        {
            ECSchema schema = new ECSchema("IfcTest", 1, 0, "ifct");
            ECClass wall = new ECClass("Wall") { IsDomainClass = true };
            wall.Add(new ECProperty("GlobalId", ECObjects.ECObjects.StringType));
            wall.Add(new ECProperty("Label", ECObjects.ECObjects.StringType));
            wall.Add(new ECProperty("Height", ECObjects.ECObjects.DoubleType));
            wall.Add(new ECProperty("LoadBearing", ECObjects.ECObjects.BooleanType));
            ECClass storey = new ECClass("Storey") { IsDomainClass = true };
            storey.Add(new ECProperty("GlobalId", ECObjects.ECObjects.StringType));
            storey.Add(new ECProperty("Label", ECObjects.ECObjects.StringType));
            ECClass door = new ECClass("Door") { IsDomainClass = true };
            ECClass window = new ECClass("Window") { IsDomainClass = true };
            window.Add(new ECProperty("Label", ECObjects.ECObjects.StringType));
            ECClass column = new ECClass("Column") { IsDomainClass = true };
            column.Add(new ECProperty("PredefinedType", ECObjects.ECObjects.StringType));
            ECClass brace = new ECClass("Brace") { IsDomainClass = true };
            brace.Add(new ECProperty("PredefinedType", ECObjects.ECObjects.StringType));
            ECRelationshipClass reference = new ECRelationshipClass("Ref");
            ECRelationshipClass referenceList = new ECRelationshipClass("RefList");
            ECRelationshipClass hasWalls = new ECRelationshipClass("StoreyHasWalls", referenceList);
            hasWalls.Source.AddClass(storey);
            hasWalls.Target.AddClass(wall);
            ECRelationshipClass inStorey = new ECRelationshipClass("WallInStorey", reference);
            inStorey.Source.AddClass(wall);
            inStorey.Source.RoleLabel = "ContainedIn";
            inStorey.Target.AddClass(storey);
            inStorey.Target.RoleLabel = "Contains";
            foreach (IECClass c in new IECClass[] { wall, storey, door, window, column, brace, reference, inStorey, referenceList, hasWalls })
                schema.AddClass(c);
            return schema;
        }

        string NewFile(string name) { return Path.Combine(m_dir, name); }

        // A write clears its transform, so each read or write loads its own.
        IfcTransform NewTransform() { return new IfcTransform(m_transformFile, m_modelRef, false); }

        [Fact]
        public void WrittenInstancesReadBackWithTheirPropertiesAndReference()
        {
            IECInstance storey = m_schema.GetClass("Storey").CreateInstance();
            storey.InstanceId = "s1";
            storey["Label"].StringValue = "Level 1";
            IECInstance wall = m_schema.GetClass("Wall").CreateInstance();
            wall.InstanceId = "w1";
            wall["Label"].StringValue = "North 'wall'";
            wall["Height"].DoubleValue = 2.75;
            wall["LoadBearing"].NativeValue = true;
            IECRelationshipInstance rel = (IECRelationshipInstance)m_schema.GetClass("WallInStorey").CreateInstance();
            rel.Source = wall;
            rel.Target = storey;
            wall.GetRelationshipInstances().Add(rel);

            string file = NewFile("out.ifc");
            int written = new IfcWriter(m_schema, NewTransform()).Write(file, m_modelRef, IFCVERSION.IFC2x3, new IfcProgress(true), new IECInstance[] { storey, wall });
            Assert.Equal(0, written);
            Assert.Equal(IFCVERSION.IFC2x3, new IfcFileSniffer(file).getIfcVersion());
            IfcInstance ifcWall = IfcInstances(file).Single(i => i.IsKindOfBN("ifcwall"));
            Assert.Equal("North 'wall'", ifcWall.GetAttrBN("Name"));
            Assert.Equal("Level 1", ifcWall.GetRefBN("ContainedIn").GetAttrBN("LongName"));

            IExtendedParameters parameters = ExtendedParameters.Create();
            int read = new IfcReader(m_schema, NewTransform()).Read(file, new IfcSession(IFCVERSION.IFC2x3, m_modelRef), parameters, new IfcProgress(true));
            Assert.Equal(0, read);

            ChangeSet changeSet = (ChangeSet)parameters[IfcReader.ChangeSetParameter];
            List<IECInstance> instances = changeSet.ToList();
            IECInstance readWall = instances.Single(i => i.ClassDefinition.Name == "Wall");
            IECInstance readStorey = instances.Single(i => i.ClassDefinition.Name == "Storey");
            Assert.Equal("North 'wall'", readWall["Label"].StringValue);
            Assert.Equal(2.75, readWall["Height"].DoubleValue);
            Assert.True((bool)readWall["LoadBearing"].NativeValue);
            Assert.Equal(22, readWall["GlobalId"].StringValue.Length);
            Assert.Equal("Level 1", readStorey["Label"].StringValue);
            IECRelationshipInstance readRel = instances.OfType<IECRelationshipInstance>().Single();
            Assert.Same(readWall, readRel.Source);
            Assert.Same(readStorey, readRel.Target);
            // Each read instance is carried by a hidden element of the model.
            List<ElementData> hidden = m_model.LiveElements.Where(e => !e.IsGraphic).ToList();
            Assert.Equal(2, hidden.Count);
            Assert.All(hidden, e => Assert.NotEmpty(e.XAttributes));
        }

        /// <summary>The instances of an IFC file as the toolkit reads them.</summary>
        List<IfcInstance> IfcInstances(string file)
        {
            IfcSession session = new IfcSession(IFCVERSION.IFC2x3, m_modelRef);
            session.Open();
            IfcModel model = session.ReadModel(file);
            List<IfcInstance> list = new List<IfcInstance>();
            Sdai_ItrId* itr = SdaiNativeModule.sdaiCreateIterator(SdaiNativeModule.sdaiGetModelInstances(model.GetSdaiModel()));
            while (0 != SdaiNativeModule.sdaiNext(itr))
            {
                Sdai_Id* instance = null;
                SdaiNativeModule.sdaiGetAggrByIterator(itr, SdaiPrimitiveType.INSTANCE, &instance);
                list.Add(model.GetInstance(instance));
            }
            session.Close();
            return list;
        }

        List<IECInstance> WriteAndRead(params IECInstance[] instances)
        {
            string file = NewFile("some.ifc");
            Assert.Equal(0, new IfcWriter(m_schema, NewTransform()).Write(file, m_modelRef, IFCVERSION.IFC4, new IfcProgress(true), instances));
            IExtendedParameters parameters = ExtendedParameters.Create();
            Assert.Equal(0, new IfcReader(m_schema, NewTransform()).Read(file, new IfcSession(IFCVERSION.IFC4, m_modelRef), parameters, new IfcProgress(true)));
            return ((ChangeSet)parameters[IfcReader.ChangeSetParameter]).ToList();
        }

        [Fact]
        public void InstancesWithoutAnEntityAreLeftOutOfTheFile()
        {
            IECInstance wall = m_schema.GetClass("Wall").CreateInstance();
            wall.InstanceId = "w1";
            IECInstance door = m_schema.GetClass("Door").CreateInstance();      // no class mapping
            door.InstanceId = "d1";
            IECInstance window = m_schema.GetClass("Window").CreateInstance();  // mapped to a name that is no entity
            window.InstanceId = "n1";
            window["Label"].StringValue = "W1";

            List<IECInstance> read = WriteAndRead(door, window, wall);

            Assert.Equal(new[] { "Wall" }, read.Select(i => i.ClassDefinition.Name).ToArray());
        }

        IECInstance New(string className, string id)
        {
            IECInstance instance = m_schema.GetClass(className).CreateInstance();
            instance.InstanceId = id;
            return instance;
        }

        [Fact]
        public void ReferenceListReadsBackAsOneRelationshipPerMember()
        {
            IECInstance storey = New("Storey", "s1");
            IECInstance[] walls = { New("Wall", "w1"), New("Wall", "w2") };
            foreach (IECInstance wall in walls)
            {
                IECRelationshipInstance rel = (IECRelationshipInstance)m_schema.GetClass("StoreyHasWalls").CreateInstance();
                rel.Source = storey;
                rel.Target = wall;
                storey.GetRelationshipInstances().Add(rel);
            }

            List<IECInstance> read = WriteAndRead(walls[0], walls[1], storey);

            List<IECRelationshipInstance> rels = read.OfType<IECRelationshipInstance>().ToList();
            Assert.Equal(2, rels.Count);
            Assert.All(rels, r => Assert.Equal("Storey", r.Source.ClassDefinition.Name));
            Assert.Equal(2, rels.Select(r => r.Target).Distinct().Count());
        }

        [Fact]
        public void WhereClauseChoosesTheClassAndLeavesOutInstancesThatDoNotMeetIt()
        {
            IECInstance column = New("Column", "c1");
            column["PredefinedType"].StringValue = "COLUMN";
            IECInstance brace = New("Brace", "b1");
            brace["PredefinedType"].StringValue = "BRACE";
            IECInstance misfit = New("Brace", "b2");
            misfit["PredefinedType"].StringValue = "COLUMN";

            List<IECInstance> read = WriteAndRead(column, brace, misfit);

            Assert.Equal(new[] { "Brace", "Column" }, read.Select(i => i.ClassDefinition.Name).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void WriteOfAWallWhoseStoreyIsNotWrittenSucceedsUnderADimensionalityPath()
        {
            string transformFile = NewFile("dim.xml");
            File.WriteAllText(transformFile, Transform.Replace("<ReferenceMapItem ", "<Dimensionality xPath='Wall.ContainedIn.Height' dim='2' /><ReferenceMapItem "));
            IECInstance wall = New("Wall", "w1");
            IECRelationshipInstance rel = (IECRelationshipInstance)m_schema.GetClass("WallInStorey").CreateInstance();
            rel.Source = wall;
            rel.Target = New("Storey", "s1");
            wall.GetRelationshipInstances().Add(rel);

            IfcTransform transform = new IfcTransform(transformFile, m_modelRef, false);
            Assert.Equal(0, new IfcWriter(m_schema, transform).Write(NewFile("wall.ifc"), m_modelRef, IFCVERSION.IFC2x3, new IfcProgress(true), new[] { wall }));
        }

        [Fact]
        public void ReadRefusesMissingAndForeignFiles()
        {
            IfcReader reader = new IfcReader(m_schema, NewTransform());
            Assert.Equal(32768, reader.Read(NewFile("missing.ifc"), new IfcSession(IFCVERSION.IFC2x3, m_modelRef), null, new IfcProgress(true)));

            string notIfc = NewFile("notes.ifc");
            File.WriteAllText(notIfc, "FILE_SCHEMA(('IFC2X3'));\nnot an exchange file\n");
            Assert.Equal(32768, reader.Read(notIfc, new IfcSession(IFCVERSION.IFC2x3, m_modelRef), null, new IfcProgress(true)));
            Assert.Empty(m_model.LiveElements);
        }

        [Fact]
        public void WriteRefusesAnInvalidVersion()
        {
            string file = NewFile("invalid.ifc");
            int status = new IfcWriter(m_schema, NewTransform()).Write(file, m_modelRef, IFCVERSION.IFCInvalidVersion, new IfcProgress(true), new IECInstance[0]);
            Assert.Equal(0x8000, status);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void SnifferFindsNoVersionInAFileThatIsNotIfc()
        {
            string file = NewFile("plain.txt");
            File.WriteAllText(file, "HEADER;\nFILE_NAME('x');\nENDSEC;\n");
            Assert.Equal(IFCVERSION.IFCInvalidVersion, new IfcFileSniffer(file).getIfcVersion());
        }
    }
}
