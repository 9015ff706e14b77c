/*
 * Builds one shape across the ShapeDS tables, writes the dataset as XML to a string and reads it
 * into a new dataset. It then checks that the rows and the parent-child links between them
 * survived.
 */
using System.IO;
using welvaLix.PC.Shape.DAL;
using Xunit;

namespace ShapeDAL.Tests
{
    public class ShapeDSTests
    {
        [Fact]
        public void A_shape_written_as_xml_reads_back_with_its_legs_coordinates_and_flags()
        {
            ShapeDS ds = new ShapeDS();
            ShapeDS.tasShapeNameRow name = ds.tasShapeName.AddtasShapeNameRow(7, "S1", 1, "", -1, "B", "", "", "L bar", 1, 0, "", 36, System.DateTime.Now, "me", System.DateTime.Now, "me", 0);
            // Home and leg rows take the name row itself, which links them to key 7.
            ds.tasShapeHome.AddtasShapeHomeRow(name, 0, 0, 0);
            ds.tasShapeComp.AddtasShapeCompRow(name, "L", "", "A", "", "", "", "", 0, 0, 0);
            ds.tasShapeComp.AddtasShapeCompRow(name, "L", "", "B", "", "", "", "", 90, 0, 1);
            // Coordinate, flag and equation rows carry the key 7 and a leg name instead of a
            // parent row.
            ds.tasShapeCoord.AddtasShapeCoordRow(7, "A", "SP", 0, 0, 0);
            ds.tasShapeCoord.AddtasShapeCoordRow(7, "A", "EP", 100, 0, 0);
            ds.tasShapeCoord.AddtasShapeCoordRow(7, "B", "EP", 100, 50, 0);
            ds.tasShapeFlag.AddtasShapeFlagRow(7, "B", "DSP", 1);
            ds.tasShapeEq.AddtasShapeEqRow(7, "B", 1, "E", "B>A");

            StringWriter xml = new StringWriter();
            ds.WriteXml(xml);
            ShapeDS back = new ShapeDS();
            back.ReadXml(new StringReader(xml.ToString()));

            ShapeDS.tasShapeNameRow read = back.tasShapeName.FindByShpNameKey(7);
            Assert.Equal("S1", read.ShpNameID);
            Assert.Equal(2, read.GettasShapeCompRows().Length);
            Assert.Single(read.GettasShapeHomeRows());
            // Legs are found by the pair of shape key and leg name.
            ShapeDS.tasShapeCompRow legB = back.tasShapeComp.FindByShpNameKeyLegName(7, "B");
            Assert.Equal(90, legB.DwgArcAngle);
            // Leg B has a single coordinate row, its end point at Y 50.
            Assert.Equal(50d, legB.GettasShapeCoordRows()[0].Y);
            Assert.Equal("B>A", legB.GettasShapeEqRows()[0].Equation);
            // A lookup by leg name alone returns both of leg A's points.
            Assert.Equal(2, back.tasShapeCoord.GetCoordsByLegName("A").Length);
            Assert.Equal((short)1, back.tasShapeFlag.GetFlagsByLegName("B")[0].FlagValue);
            Assert.Empty(back.tasShapeFlag.GetFlagsByLegName("A"));
        }
    }
}
