using System;
using System.IO;
using System.Reflection;
using Bentley.Structural.PropertyCatalog.Client.Sections;
using Xunit;

namespace Bentley.Structural.PropertyCatalog.Client.Tests
{
    /// <summary>
    /// Free-form and compound sections built on a client connected to the catalogue server, in the domain
    /// whose configuration is this assembly's App.config. Lengths are in the sections' geometry unit (m).
    /// </summary>
    public class SectionSession : MarshalByRefObject
    {
        private SpcCatalogManager _manager;

        private SpcCatalogManager Manager
        {
            get
            {
                if (_manager == null)
                    _manager = SpcConnection.Connect(SpcConnection.RegisterClient("SectionTests", "en-US"), "1.0");
                return _manager;
            }
        }

        public void Dispose()
        {
            if (_manager != null)
                _manager.Dispose();
        }

        /// <summary>
        /// A free-form section of one part with the given outline and, unless hole is null, one opening;
        /// both as x0, y0, x1, y1, ...
        /// </summary>
        private SpcFreeformSection Freeform(SpcSectionCategory category, double[] outline, double[] hole)
        {
            SpcFreeformSection section = new SpcFreeformSection(Manager, "Custom Section", category);
            SpcModel model = section.Profile;
            section.StartInput();
            SpcPart part = model.NewPart();
            for (int i = 0; i < outline.Length; i += 2)
                part.AddBoundaryConstructionPoint("", outline[i], outline[i + 1]);
            if (hole != null)
            {
                SpcPart opening = model.NewOpening(part);
                for (int i = 0; i < hole.Length; i += 2)
                    opening.AddBoundaryConstructionPoint("", hole[i], hole[i + 1]);
            }
            section.EndInput();
            return section;
        }

        /// <summary>A 10 x 10 square with a 2 x 6 opening right of its centre.</summary>
        private SpcFreeformSection HollowSquare()
        {
            return Freeform(SpcSectionCategory.Other, new double[] { 0, 0, 10, 0, 10, 10, 0, 10 }, new double[] { 6, 2, 8, 2, 8, 8, 6, 8 });
        }

        /// <summary>
        /// The area (m2) of a 4 x 2 free-form section read before and after the section's insertion points,
        /// whose reading calculates the section properties.
        /// </summary>
        public double[] FreeformAreaBeforeAndAfterInsertionPoints()
        {
            SpcFreeformSection section = Freeform(SpcSectionCategory.Other, new double[] { 0, 0, 4, 0, 4, 2, 0, 2 }, null);
            double before = section["A"].ConvertTo("m2").Value;
            int count = section.InsertionPoints.Count;
            return new[] { before, section["A"].ConvertTo("m2") ?? double.NaN };
        }

        /// <summary>
        /// Area (m2), centroid and shear centre (m) of a 4 x 2 solid free-form section after the full
        /// (finite-element) calculation of its properties.
        /// </summary>
        public double[] SolidRectangleAreaCentroidAndShearCentre()
        {
            SpcFreeformSection section = Freeform(SpcSectionCategory.SolidSection, new double[] { 0, 0, 4, 0, 4, 2, 0, 2 }, null);
            section.CalculateSectionProperties();
            return new[] { section["A"].ConvertTo("m2") ?? double.NaN, section["X"].ConvertTo("m") ?? double.NaN, section["Y"].ConvertTo("m") ?? double.NaN,
                section["XB"].ConvertTo("m") ?? double.NaN, section["YB"].ConvertTo("m") ?? double.NaN };
        }

        /// <summary>The area (m2) of a circle of radius 10 with a 4 x 4 square opening.</summary>
        public double CircleWithSquareOpeningArea()
        {
            SpcFreeformSection section = new SpcFreeformSection(Manager, "Custom Section", SpcSectionCategory.Other);
            SpcModel model = section.Profile;
            section.StartInput();
            SpcPart opening = model.NewOpening(model.NewPart(0, 0, 10));
            foreach (double[] p in new[] { new[] { -2.0, -2.0 }, new[] { -2.0, 2.0 }, new[] { 2.0, 2.0 }, new[] { 2.0, -2.0 } })
                opening.AddBoundaryConstructionPoint("", p[0], p[1]);
            section.EndInput();
            return section["A"].ConvertTo("m2").Value;
        }

        /// <summary>
        /// Area and centroid x of the hollow square, of a compound section holding it, and of a compound
        /// section holding it mirrored about the y axis as the ISM mirrored sections are.
        /// </summary>
        public double[] HollowSquareCompounds()
        {
            SpcFreeformSection source = HollowSquare();
            SpcCompoundSection compound = new SpcCompoundSection(Manager, "compound");
            compound.AddSections(source);
            SpcCompoundSection mirrored = new SpcCompoundSection(Manager, "mirrored");
            mirrored.Mirror(mirrored.AddSections(source), 0, 0, 0, 1);
            return new[] { source.Profile.Area, source.Profile.Centroid.X, compound.Profile.Area, compound.Profile.Centroid.X, mirrored.Profile.Area, mirrored.Profile.Centroid.X };
        }

        /// <summary>
        /// The centroid x of a compound section holding a 4 x 2 rectangle, before and after it is mirrored
        /// about the y axis.
        /// </summary>
        public double[] CompoundCentroidBeforeAndAfterMirror()
        {
            SpcCompoundSection compound = new SpcCompoundSection(Manager, "compound");
            string id = compound.AddSections(Freeform(SpcSectionCategory.Other, new double[] { 0, 0, 4, 0, 4, 2, 0, 2 }, null));
            double before = compound.Profile.Centroid.X;
            compound.Mirror(id, 0, 0, 0, 1);
            return new[] { before, compound.Profile.Centroid.X };
        }
    }

    public sealed class SectionServerFixture : IDisposable
    {
        private readonly CatalogSession _server;
        public SectionSession Session { get; private set; }

        public SectionServerFixture()
        {
            Assembly tests = typeof(SectionSession).Assembly;
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = Path.GetDirectoryName(tests.Location);
            setup.ConfigurationFile = tests.Location + ".config";
            AppDomain domain = AppDomain.CreateDomain("sections", null, setup);
            _server = (CatalogSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(CatalogSession).FullName);
            _server.StartServer();
            Session = (SectionSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(SectionSession).FullName);
        }

        public void Dispose()
        {
            // As in CatalogServerFixture, the domain is left to the process's end.
            Session.Dispose();
            _server.Stop();
        }
    }

    public class SectionCalculationTests : IClassFixture<SectionServerFixture>
    {
        private readonly SectionSession _session;

        public SectionCalculationTests(SectionServerFixture fixture)
        {
            _session = fixture.Session;
        }

        [Fact]
        public void FreeformSection_AreaStaysAfterThePropertiesAreCalculated()
        {
            Assert.Equal(new[] { 8.0, 8.0 }, _session.FreeformAreaBeforeAndAfterInsertionPoints(), new ToleranceComparer(1e-9));
        }

        [Fact]
        public void SolidFreeformSection_FullCalculationGivesTheShearCentre()
        {
            // The shear centre is given from the centroid, and a rectangle's shear centre is its centroid.
            Assert.Equal(new[] { 8.0, 2.0, 1.0, 0.0, 0.0 }, _session.SolidRectangleAreaCentroidAndShearCentre(), new ToleranceComparer(1e-6));
        }

        [Fact]
        public void FreeformSection_PolygonOpeningInACircleIsSubtractedOnce()
        {
            Assert.Equal(100 * Math.PI - 16, _session.CircleWithSquareOpeningArea(), 9);
        }

        [Fact]
        public void CompoundSection_KeepsTheOpeningAndMirrorsItWithTheOutline()
        {
            double[] v = _session.HollowSquareCompounds();

            // The hollow square: 100 - 12 = 88, centroid x = (100 * 5 - 12 * 7) / 88.
            double x = (500.0 - 84.0) / 88.0;
            Assert.Equal(new[] { 88.0, x, 88.0, x, 88.0, -x }, v, new ToleranceComparer(1e-9));
        }

        [Fact]
        public void CompoundSection_MirrorAfterTheGeometryWasReadRegenerates()
        {
            Assert.Equal(new[] { 2.0, -2.0 }, _session.CompoundCentroidBeforeAndAfterMirror(), new ToleranceComparer(1e-9));
        }

        private class ToleranceComparer : System.Collections.Generic.IEqualityComparer<double>
        {
            private readonly double _tolerance;

            public ToleranceComparer(double tolerance)
            {
                _tolerance = tolerance;
            }

            public bool Equals(double a, double b)
            {
                return Math.Abs(a - b) <= _tolerance;
            }

            public int GetHashCode(double value)
            {
                return 0;
            }
        }
    }
}
