using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.GeometryNET.Common;
using Xunit;
using Point = Bentley.GeometryNET.DPoint3d;

namespace DgnPlatformNETTests
{
    /// <summary>
    /// Design files made through the platform's own calls: a document for a new file, the file loaded, a model added,
    /// elements made from geometry and added, EC instances written onto them, the file saved and opened again.
    /// </summary>
    public class DesignFileTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "dgnplatformnet-" + Guid.NewGuid().ToString("N"));
        readonly ECClass pipe = new ECClass("Pipe");

        public DesignFileTests()
        {
            Directory.CreateDirectory(folder);
            ECSchema schema = new ECSchema("Plant", 1, 0, "plant");
            pipe.Add(new ECProperty("Tag", ECObjects.StringType));
            pipe.Add(new ECProperty("Length", ECObjects.DoubleType));
            schema.AddClass(pipe);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        static DgnFileOwner Open(DgnDocument document, out DgnFileStatus status)
        {
            DgnFileOwner owner = DgnFile.Create(document, DgnFileOpenMode.ReadWrite);
            StatusInt forWrite;
            status = owner.DgnFile.LoadDgnFile(out forWrite);
            return owner;
        }

        IECInstance Pipe(string tag, double length)
        {
            IECInstance instance = pipe.CreateInstance();
            instance["Tag"].StringValue = tag;
            instance["Length"].DoubleValue = length;
            return instance;
        }

        [Fact]
        public void ElementsAndTheirInstancesAreSavedAndReadBack()
        {
            string path = Path.Combine(folder, "plant.dgn");
            DgnFileStatus status;
            DgnDocument document = DgnDocument.CreateForNewFile(out status, path, null, -101, "plant", DgnDocument.CreateOption.Fail);
            Assert.Equal(DgnFileStatus.Success, status);

            ModelId modelId;
            ElementId lineId, stringId;
            using (DgnFileOwner owner = Open(document, out status))
            {
                Assert.Equal(DgnFileStatus.Success, status);
                DgnFile file = owner.DgnFile;
                DgnModelStatus modelStatus;
                DgnModel model = file.CreateNewModel(out modelStatus, "Piping", true);
                Assert.Equal(DgnModelStatus.Success, modelStatus);
                modelId = model.GetModelId();

                Element line = DgnCommonGeometry.IGeometryToElement(model, new LineSegment(new Point(0, 0, 0), new Point(10, 0, 0)));
                LineString path2 = new LineString();
                path2.AddPoint(new Point(0, 5, 0));
                path2.AddPoint(new Point(4, 5, 0));
                path2.AddPoint(new Point(4, 9, 2));
                Element lineString = DgnCommonGeometry.IGeometryToElement(model, path2);
                Assert.Equal(StatusInt.Success, line.AddToModel());
                Assert.Equal(StatusInt.Success, lineString.AddToModel());
                lineId = line.ElementId;
                stringId = lineString.ElementId;
                Assert.NotEqual(lineId, stringId);

                DgnECInstanceEnabler enabler = DgnECManager.Manager.ObtainInstanceEnabler(file, pipe);
                IDgnECInstance onLine = enabler.CreateInstanceOnElement(line, Pipe("P-101", 10), false);
                enabler.CreateInstanceOnElement(lineString, Pipe("P-102", 8.5), false);
                Assert.Equal("P-101", onLine["Tag"].StringValue);
                Assert.Same(line, onLine.Element);

                Assert.Equal(StatusInt.Success, file.ProcessChanges(DgnSaveReason.FileSave));
            }

            using (DgnFileOwner owner = Open(DgnDocument.CreateForLocalFile(path), out status))
            {
                Assert.Equal(DgnFileStatus.Success, status);
                StatusInt modelStatus;
                DgnModel model = owner.DgnFile.LoadRootModelById(out modelStatus, modelId, true, false, false);
                Assert.Equal(StatusInt.Success, modelStatus);
                Assert.Equal("Piping", model.ModelName);

                Element line = model.FindElementById(lineId);
                Element lineString = model.FindElementById(stringId);
                Assert.IsType<LineElement>(line);
                Assert.IsType<LineStringElement>(lineString);
                ILineString points = (ILineString)DgnCommonGeometry.ElementGraphicsToIGeometry(lineString);
                Assert.Equal(new[] { 0.0, 4, 4 }, points.Points().Select(p => p.X));

                IDgnECInstance onLine = DgnECManager.Manager.GetElementProperties(line, ECQueryProcessFlags.SearchAllClasses).Single();
                Assert.Equal("Pipe", onLine.ClassDefinition.Name);
                Assert.Equal("P-101", onLine["Tag"].StringValue);
                Assert.Equal(10.0, onLine["Length"].DoubleValue);
                IDgnECInstance onString = DgnECManager.Manager.GetElementProperties(lineString, ECQueryProcessFlags.SearchAllClasses).Single();
                Assert.Equal("P-102", onString["Tag"].StringValue);
                Assert.Equal(8.5, onString["Length"].DoubleValue);
            }
        }

        [Fact]
        public void MissingFileIsNotFound()
        {
            DgnFileStatus status;
            using (Open(DgnDocument.CreateForLocalFile(Path.Combine(folder, "missing.dgn")), out status))
                Assert.Equal(DgnFileStatus.FileNotFound, status);

            DgnDocument.CreateFromFileName(out status, Path.Combine(folder, "missing.dgn"), null, -101, DgnDocument.FetchMode.Read, DgnDocument.FetchOptions.Default);
            Assert.Equal(DgnFileStatus.FileNotFound, status);
        }

        [Fact]
        public void UnknownModelAndElementAreNotFound()
        {
            DgnFileStatus status;
            DgnDocument document = DgnDocument.CreateForNewFile(out status, Path.Combine(folder, "empty.dgn"), null, -101, "empty", DgnDocument.CreateOption.Fail);
            using (DgnFileOwner owner = Open(document, out status))
            {
                DgnFile file = owner.DgnFile;
                StatusInt modelStatus;
                Assert.Null(file.LoadRootModelById(out modelStatus, new ModelId(4711), true, false, false));
                Assert.Equal((int)DgnModelStatus.NotFound, (int)modelStatus);

                DgnModelStatus created;
                DgnModel model = file.CreateNewModel(out created, "Piping", true);
                Element line = DgnCommonGeometry.IGeometryToElement(model, new LineSegment(new Point(0, 0, 0), new Point(1, 0, 0)));
                line.AddToModel();
                Assert.Null(model.FindElementById(new ElementId(line.ElementId.m_elementId + 1000)));

                // A second model of the same name is refused; the first stays.
                Assert.Null(file.CreateNewModel(out created, "Piping", false));
                Assert.Equal(DgnModelStatus.DuplicateModelName, created);
            }
        }

        [Fact]
        public void ElementIsAddedOnce()
        {
            DgnFileStatus status;
            DgnDocument document = DgnDocument.CreateForNewFile(out status, Path.Combine(folder, "once.dgn"), null, -101, "once", DgnDocument.CreateOption.Fail);
            using (DgnFileOwner owner = Open(document, out status))
            {
                DgnModelStatus created;
                DgnModel model = owner.DgnFile.CreateNewModel(out created, "Piping", true);
                Element line = DgnCommonGeometry.IGeometryToElement(model, new LineSegment(new Point(0, 0, 0), new Point(1, 0, 0)));
                Assert.Equal(StatusInt.Success, line.AddToModel());
                Assert.NotEqual(StatusInt.Success, line.AddToModel());
                Assert.Empty(DgnECManager.Manager.GetElementProperties(line, ECQueryProcessFlags.SearchAllClasses));
            }
        }

        [Fact]
        public void TagDefinitionCopyKeepsTypeAndUnsetValue()
        {
            DgnTagDefinition source = new DgnTagDefinition { Name = "Size", TagDataType = TagType.Double };
            DgnTagDefinition copy = new DgnTagDefinition(source);
            Assert.Equal(TagType.Double, copy.TagDataType);
            Assert.Null(copy.Value);
        }
    }
}
