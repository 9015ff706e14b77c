using System;
using System.IO;
using ValleDor;
using Xunit;

namespace ValleDor.Tests
{
    /// <summary>
    /// The COM wrapper of the 7.0 API as a COM client uses it. Its entry class (ProgId IsmEntryPoint), created directly
    /// since COM registration does not run here, asks the entry point (021) for 7.0, which it does not serve; the
    /// implementation (017) serves 7.0's interfaces on the objects it hands out through the 5.0 entry point, and the
    /// wrapper's API class is created over that object.
    /// </summary>
    public class ValleDorTests
    {
        private static readonly string Bin = Path.GetDirectoryName(typeof(ValleDorTests).Assembly.Location);

        private static IIsmApi GetApi()
        {
            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", Path.Combine(Bin, "Bentley.Structural.Ism.EntryPoint_1_0.dll"));
            return new CIIsmApi((Bentley.Structural.Ism.Api_7_0.IIsmApi)Bentley.Structural.Ism.Api_5_0.IsmEntryPoint.GetIsmApi());
        }

        [Fact]
        public void ModelBuiltThroughTheWrapper_ReadsBackThroughIt()
        {
            IIsmApi api = GetApi();
            IIsmModel model = api.CreateModel();
            IIsmGeometryApi geometry = api.GeometryApi;
            IIsmNode n1 = model.AddNode("N1");
            n1.Location = geometry.NewPoint3D(0, 0, 0);
            IIsmNode n2 = model.AddNode("N2");
            n2.Location = geometry.NewPoint3D(0, 0, 4);
            IIsmCurveMember member = model.AddCurveMember("C1");
            member.Location = geometry.NewLineSegment3D(n1.Location, n2.Location);
            member.Material = model.AddSteel("S355");

            var casting = new TypeCasting();
            var readBack = (IIsmCurveMember)casting.As(model.FindObject("C1"), typeof(IIsmCurveMember).GUID);
            Assert.Equal(4, readBack.Location.Length, 9);
            Assert.Equal("S355", ((IIsmObject)readBack.Material).Id);
            Assert.True(casting.Is(model.FindObject("N2"), typeof(IIsmNode).GUID));
            Assert.False(casting.Is(model.FindObject("N2"), typeof(IIsmCurveMember).GUID));
            Assert.Equal(4, model.GetObjects().Count);
        }

        [Fact]
        public void EntryPoint_RefusesVersion70()
        {
            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_7_0", Path.Combine(Bin, "Bentley.Structural.Ism.EntryPoint_1_0.dll"));
            var entry = new IsmEntryPoint();

            Assert.Equal(7, entry.ApiMajorVersion);
            Exception e = Assert.ThrowsAny<Exception>(() => entry.GetIsmApi());
            Assert.Contains("Could not create ISM interface 7.0", e.Message);
            Assert.Contains("version 7.0 is not supported", e.InnerException.Message);
        }
    }
}
