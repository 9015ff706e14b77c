using System;
using System.IO;
using Bentley.Building.Mechanical.Components;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.OpenPlant.Modeler.Api;
using Xunit;
using Host = Bentley.MicroStation.Session;

namespace OpenPlantModelerApiTests
{
    /// <summary>
    /// A plant component placed through the modeller API into a design file made here, the file saved, closed and
    /// opened again, and the component read back through the API.
    /// </summary>
    public class PlacementTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "opm-" + Guid.NewGuid().ToString("N"));
        readonly ECClass pipe = new ECClass("PIPE");

        public PlacementTests()
        {
            Directory.CreateDirectory(folder);
            ECSchema schema = new ECSchema("PlantTest", 1, 0, "pt");
            pipe.Add(new ECProperty("NAME", ECObjects.StringType));
            pipe.Add(new ECProperty("LENGTH", ECObjects.DoubleType));
            schema.AddClass(pipe);
        }

        public void Dispose()
        {
            Host.Instance.CloseDesignFile();
            foreach (string f in Directory.GetFiles(folder))
                File.SetAttributes(f, FileAttributes.Normal);
            Directory.Delete(folder, true);
        }

        string NewDesignFile(string name)
        {
            string path = Path.Combine(folder, name);
            DesignFileData file = DesignFileData.Create(path);
            file.Save();
            file.Close();
            return path;
        }

        IECInstance Pipe(string name, double length)
        {
            IECInstance instance = pipe.CreateInstance();
            instance["NAME"].StringValue = name;
            instance["LENGTH"].DoubleValue = length;
            return instance;
        }

        [Fact]
        public unsafe void PlacedComponentIsReadBackFromTheReopenedFile()
        {
            string path = NewDesignFile("plant.dgn");
            Host.Instance.OpenDesignFile(path);
            BMECApi api = BMECApi.Instance;

            BMECObject placed = api.CreateBMECObjectForInstance(Pipe("P-101", 6.5));
            Assert.Equal(BMErrorStatus.Success0, placed.Create());
            string id = placed.Instance.InstanceId;
            Assert.True(api.IsPersistentId(id));
            Host.Instance.ActiveDesignFile.Save();
            Host.Instance.CloseDesignFile();

            Host.Instance.OpenDesignFile(path);
            DgnModelRef* modelRef;
            ElementRefBase* elementRef;
            string modelName;
            Assert.True(api.GetElementRefInfo(out modelRef, out elementRef, out modelName, id));
            // Read from the element itself; the two-argument form first opens the API's EC connection.
            IECInstance read = api.FindInstance(elementRef, modelRef);
            Assert.Equal("PIPE", read.ClassDefinition.Name);
            Assert.Equal(id, read.InstanceId);
            Assert.Equal("P-101", read["NAME"].StringValue);
            Assert.Equal(6.5, read["LENGTH"].DoubleValue);
        }

        [Fact]
        public unsafe void ComponentIsNotWrittenToAReadOnlyFileNorWithoutAFile()
        {
            BMECApi api = BMECApi.Instance;
            Assert.Equal(BMErrorStatus.Error, api.CreateBMECObjectForInstance(Pipe("P-102", 1)).Create());

            string path = NewDesignFile("readonly.dgn");
            File.SetAttributes(path, FileAttributes.ReadOnly);
            Host.Instance.OpenDesignFile(path);
            BMECObject refused = api.CreateBMECObjectForInstance(Pipe("P-103", 2));
            Assert.Equal(BMErrorStatus.Error, refused.Create());
            Assert.False(api.IsPersistentId(refused.Instance.InstanceId));

            DgnModelRef* modelRef;
            ElementRefBase* elementRef;
            string modelName;
            Assert.False(api.GetElementRefInfo(out modelRef, out elementRef, out modelName, "4711:0"));
        }
    }
}
