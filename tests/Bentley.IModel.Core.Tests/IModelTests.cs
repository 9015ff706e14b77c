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
using Bentley.IModel.Core;
using Xunit;
using Point = Bentley.GeometryNET.DPoint3d;

namespace IModelCoreTests
    {
    /// <summary>
    /// An i-model created from a seed design file made through the platform's own calls (its default model with two pipes
    /// carrying EC instances), read back through IModel, and the checks IModel.Create makes of its seed and target.
    /// </summary>
    public class IModelTests : IDisposable
        {
        private readonly string m_folder = Path.Combine (Path.GetTempPath (), "imodelcore-" + Guid.NewGuid ().ToString ("N"));

        public IModelTests ()
            {
            Directory.CreateDirectory (m_folder);
            }

        public void Dispose ()
            {
            Directory.Delete (m_folder, true);
            }

        private string Path_ (string name) { return Path.Combine (m_folder, name); }

        /// <summary>A seed design file with two pipes carrying Pipe instances, saved.</summary>
        private string MakeSeed ()
            {
            ECClass pipeClass = new ECClass ("Pipe");
            pipeClass.Add (new ECProperty ("Tag", ECObjects.StringType));
            new ECSchema ("Plant", 1, 0, "plant").AddClass (pipeClass);
            string path = Path_ ("seed.dgn");
            DgnFileStatus status;
            DgnDocument document = DgnDocument.CreateForNewFile (out status, path, null, -101, "seed", DgnDocument.CreateOption.Fail);
            using (DgnFileOwner owner = DgnFile.Create (document, DgnFileOpenMode.ReadWrite))
                {
                StatusInt forWrite;
                Assert.Equal (DgnFileStatus.Success, owner.DgnFile.LoadDgnFile (out forWrite));
                StatusInt modelStatus;
                DgnModel model = owner.DgnFile.LoadRootModelById (out modelStatus, owner.DgnFile.DefaultModelId, true, false, false);
                foreach (string tag in new[] { "P-1", "P-2" })
                    {
                    Element line = DgnCommonGeometry.IGeometryToElement (model, new LineSegment (new Point (0, 0, 0), new Point (5, 0, 0)));
                    Assert.Equal (StatusInt.Success, line.AddToModel ());
                    IECInstance pipe = pipeClass.CreateInstance ();
                    pipe["Tag"].StringValue = tag;
                    Assert.NotNull (DgnECManager.Manager.ObtainInstanceEnabler (owner.DgnFile, pipeClass).CreateInstanceOnElement (line, pipe, false));
                    }
                Assert.Equal (StatusInt.Success, owner.DgnFile.ProcessChanges (DgnSaveReason.FileSave));
                }
            return path;
            }

        [Fact]
        public void IModelCreatedFromASeed_ListsTheSeedsElementsWithTheirBusinessData ()
            {
            IModel imodel = IModel.Create (Path_ ("plant.i.dgn"), MakeSeed ());
            try
                {
                List<IModelElement> elements = imodel.Elements.ToList ();
                Assert.Equal (2, elements.Count);
                Assert.All (elements, e => Assert.Contains ("Pipe", e.GetDynamicMemberNames ()));
                }
            finally
                {
                imodel.Close ();
                }
            }

        [Fact]
        public void EmbeddedDocument_KeepsMetaDataWhoseNameIsNoXmlName ()
            {
            string imodel = Path_ ("plant.i.dgn");
            File.WriteAllText (imodel, "");
            string file = Path_ ("spec.txt");
            File.WriteAllText (file, "spec");
            EmbeddedDocument document = new EmbeddedDocument (file);
            document.AddMetaData ("Document Type", "Reference File");

            Assert.True (EmbeddedDocument.EmbedDocument (imodel, document));
            Assert.Equal ("Reference File", EmbeddedDocument.GetEmbeddedDocuments (imodel).Single ().DocumentInfo["Document Type"]);
            }

        [Fact]
        public void ClassObjectsOfTheIModel_CanBeEnumeratedWithinAnEnumerationOfThemselves ()
            {
            IModel imodel = IModel.Create (Path_ ("plant.i.dgn"), MakeSeed ());
            try
                {
                IEnumerable<Bentley.IModel.Core.BusinessData.Dynamics> pipes = ((dynamic) imodel).Pipe;
                Assert.Equal (4, pipes.SelectMany (p => pipes).Count ());
                }
            finally
                {
                imodel.Close ();
                }
            }

        [Fact]
        public void Create_RefusesAMissingSeedASeedThatIsNoDesignFileAndAnExistingTarget ()
            {
            FileNotFoundException missing = Assert.Throws<FileNotFoundException> (() => IModel.Create (Path_ ("a.i.dgn"), Path_ ("none.dgn")));
            Assert.Equal (Path_ ("none.dgn") + " is missing.", missing.Message);

            string notSeed = Path_ ("seed.txt");
            File.WriteAllText (notSeed, "");
            NotValidSeedFileException invalid = Assert.Throws<NotValidSeedFileException> (() => IModel.Create (Path_ ("b.i.dgn"), notSeed));
            Assert.Contains ("is not recognized as a seed file", invalid.Message);

            string imodelSeed = Path_ ("other.i.dgn");
            File.WriteAllText (imodelSeed, "");
            Assert.Throws<NotImplementedException> (() => IModel.Create (Path_ ("c.i.dgn"), imodelSeed));

            string existing = Path_ ("d.i.dgn");
            File.WriteAllText (existing, "");
            IOException exists = Assert.Throws<IOException> (() => IModel.Create (existing, MakeSeed ()));
            Assert.Equal ("Cannot over-write file " + existing + ".", exists.Message);
            }
        }
    }
