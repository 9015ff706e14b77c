using System;
using System.IO;
using ZensaTia;
using Xunit;

namespace ZensaTia.Tests
{
    /// <summary>
    /// The COM wrapper of the 5.0 API as a COM client uses it: its entry class (ProgId IsmEntryPoint), created directly
    /// since COM registration does not run here, hands out the wrapped API, which loads 021 and 017 through Api_5_0's entry point.
    /// </summary>
    public class ZensaTiaTests
    {
        private static readonly IIsmApi Api = GetApi();

        private static IIsmApi GetApi()
        {
            string bin = Path.GetDirectoryName(typeof(ZensaTiaTests).Assembly.Location);
            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", Path.Combine(bin, "Bentley.Structural.Ism.EntryPoint_1_0.dll"));
            return new IsmEntryPoint().GetIsmApi();
        }

        [Fact]
        public void ModelBuiltThroughTheWrapper_ReadsBackThroughIt()
        {
            IIsmModel model = Api.CreateModel();
            IIsmGeometryApi geometry = Api.GeometryApi;
            IIsmNode n1 = model.AddNode("N1");
            n1.Location = geometry.NewPoint3D(0, 0, 0);
            IIsmNode n2 = model.AddNode("N2");
            n2.Location = geometry.NewPoint3D(6, 0, 0);
            IIsmCurveMember member = model.AddCurveMember("M1");
            member.Location = geometry.NewLineSegment3D(n1.Location, n2.Location);
            member.Material = model.AddSteel("A992");

            // A COM client gets the member back as an object and casts it through TypeCasting.
            IIsmObject found = model.FindObject("M1");
            var casting = new TypeCasting();
            var readBack = (IIsmCurveMember)casting.As(found, typeof(IIsmCurveMember).GUID);
            Assert.Equal(6, readBack.Location.Length, 9);
            Assert.Equal("A992", ((IIsmObject)readBack.Material).Id);
            Assert.Equal(6, ((IIsmNode)casting.As(model.FindObject("N2"), typeof(IIsmNode).GUID)).Location.X, 9);
            IList_IIsmObject_ objects = model.GetObjects();
            var ids = new System.Collections.Generic.List<string>();
            for (int i = 0; i < objects.Count; i++) ids.Add(objects[i].Id);
            Assert.Equal("N1,N2,M1,A992", string.Join(",", ids));
        }

        [Fact]
        public void TypeCasting_RefusesAnotherType()
        {
            IIsmModel model = Api.CreateModel();
            IIsmObject node = model.AddNode("N1");
            var casting = new TypeCasting();

            Assert.True(casting.Is(node, typeof(IIsmNode).GUID));
            Assert.False(casting.Is(node, typeof(IIsmCurveMember).GUID));
            Assert.Null(casting.As(node, typeof(IIsmCurveMember).GUID));
            Assert.Null(model.FindObject("N9"));
        }

        [Fact]
        public void APlaneReadsItsSurfaceType()
        {
            IIsmGeometryApi geometry = Api.GeometryApi;
            IIsmPlane3D plane = geometry.NewPlane3D(geometry.NewPoint3D(0, 0, 0), geometry.NewPoint3D(0, 0, 1));

            Assert.Equal(Bentley.Structural.Ism.Api_5_0.IsmSurface3DType.Plane, ((IIsmSurface3D)plane).SurfaceType);
        }

        [Fact]
        public void ANewArrayGivesNullForItsUnsetSlots()
        {
            var types = new DataTypes();

            Assert.Null(types.Create_IIsmCurve3D_Array(2)[0]);
            Assert.Null(types.Create_IIsmPoint3D_Array(2)[1]);
        }
    }
}
