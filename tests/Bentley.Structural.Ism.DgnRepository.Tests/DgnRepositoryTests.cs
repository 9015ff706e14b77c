using System;
using System.IO;
using System.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.Structural.Ism.ApiImp;
using Xunit;

namespace Bentley.Structural.Ism.DgnRepository.Tests
{
    /// <summary>
    /// The ISM model kept in a design file (018's IsmDgnRepository over the CAD host stand-in), as the engine process uses it.
    /// </summary>
    public class DgnRepositoryTests
    {
        static DgnRepositoryTests()
        {
            // 018 looks for its seed design file in the Schemas folder beside the bin folder.
            Environment.SetEnvironmentVariable("ISM_BIN_DIR_PATH", Path.GetDirectoryName(typeof(DgnRepositoryTests).Assembly.Location));
            IsmApiImplementation.Initialize(false, 5);
            IsmApiImplementation.ApplicationName = "DgnRepositoryTests";
        }

        static string NewPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ism-dgnrepository-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, "model.ism.dgn");
        }

        [Fact]
        public void ModelWrittenToDesignFileIsReadBack()
        {
            string path = NewPath();
            IsmModel model = IsmApiImplementation.CreateModel();
            IsmNode n1 = model.AddNode("N1");
            n1.Location = new IsmPoint3D(0, 0, 0);
            IsmNode n2 = model.AddNode("N2");
            n2.Location = new IsmPoint3D(6, 0, 0);
            IsmCurveMember m1 = model.AddCurveMember("M1");
            m1.Location = new IsmLineSegment3D(n1.Location, n2.Location);
            m1.Orientation = new IsmPoint3D(0, 0, 1);

            using (var repository = new IsmDgnRepository(path))
            {
                repository.CreateRepository();
                repository.CommitInstances(model.CreateEcInstanceList(true), true, true);
                repository.CloseConnection();
            }

            using (var repository = new IsmDgnRepository(path))
            {
                repository.OpenConnection(true);
                IsmModel read = IsmModel.CreateFromRepository(repository, null, EcInstanceIdHandling.LeaveUntouched);
                Assert.Equal(new[] { "N1", "N2" }, read.GetNodes().Select(n => n.Id).OrderBy(id => id).ToArray());
                Assert.Equal(6.0, read.GetNodes().Single(n => n.Id == "N2").Location.X, 6);
                IsmCurveMember member = read.GetCurveMembers().Single();
                Assert.Equal(6.0, member.Location.Length, 6);
                // Its ends are the nodes' locations (the host stand-in's design file keeps no node-member relationship).
                Assert.Equal(0.0, member.Location.StartPoint.Distance(read.GetNodes().Single(n => n.Id == "N1").Location), 6);
                Assert.Equal(0.0, member.Location.EndPoint.Distance(read.GetNodes().Single(n => n.Id == "N2").Location), 6);
                repository.CloseConnection();
            }
        }

        [Fact]
        public void FileThatIsNotARepositoryIsRefused()
        {
            string path = NewPath();
            File.WriteAllText(path, "not a design file");
            using (var repository = new IsmDgnRepository(path))
            {
                Exception e = Assert.ThrowsAny<Exception>(() => repository.OpenConnection(true));
                Assert.Contains("cannot be loaded", e.Message);
            }
        }

        [Fact]
        public unsafe void PasswordProtectedRepositoryIsNotOpenedForWriting()
        {
            string path = NewPath();
            using (var repository = new IsmDgnRepository(path))
            {
                repository.CreateRepository(false);
                repository.CloseConnection();
            }
            // Another program protects the file with its password: the host grants no write permission.
            DesignFileData data = DesignFileData.Open(path);
            Assert.Equal(0, Bentley.DgnPlatform.DigitalRightsManager.Protect((Bentley.DgnPlatform.DgnFileBase*)Bentley.DgnPlatform.NativeStore.FileP(data), "secret", true, true, null));
            data.Save();
            data.Close();

            using (var repository = new IsmDgnRepository(path))
            {
                Exception e = Assert.ThrowsAny<Exception>(() => repository.OpenConnection(false));
                Assert.Contains("is not supported", e.Message);
            }
        }
    }
}
