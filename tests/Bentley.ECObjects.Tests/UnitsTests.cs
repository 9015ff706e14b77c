using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.XML;
using Bentley.Units.Core;
using Xunit;

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// A schema read from XML whose class "Pipe" carries standard custom attributes and whose
    /// properties carry unit specifications; the units catalogue is loaded from the standard units
    /// schemas embedded in Bentley.ECObjects.
    /// </summary>
    public class UnitsTests
    {
        const string SchemaXml =
            "<ECSchema schemaName=\"UnitsTest\" nameSpacePrefix=\"ut\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">" +
            "  <ECSchemaReference name=\"Unit_Attributes\" version=\"01.00\" prefix=\"ua\" />" +
            "  <ECSchemaReference name=\"Bentley_Standard_CustomAttributes\" version=\"01.04\" prefix=\"bsca\" />" +
            "  <ECClass typeName=\"Pipe\" isDomainClass=\"True\">" +
            "    <ECCustomAttributes>" +
            "      <InstanceLabelSpecification xmlns=\"Bentley_Standard_CustomAttributes.01.04\"><PropertyName>Tag</PropertyName></InstanceLabelSpecification>" +
            "      <ClassPriority xmlns=\"Bentley_Standard_CustomAttributes.01.04\"><Priority>7</Priority></ClassPriority>" +
            "    </ECCustomAttributes>" +
            "    <ECProperty propertyName=\"Tag\" typeName=\"string\" />" +
            "    <ECProperty propertyName=\"Length\" typeName=\"double\">" +
            "      <ECCustomAttributes><UnitSpecification xmlns=\"Unit_Attributes.01.00\"><UnitName>FOOT</UnitName></UnitSpecification></ECCustomAttributes>" +
            "    </ECProperty>" +
            "    <ECProperty propertyName=\"Temperature\" typeName=\"double\">" +
            "      <ECCustomAttributes><UnitSpecification xmlns=\"Unit_Attributes.01.00\"><KindOfQuantityName>TEMPERATURE</KindOfQuantityName><UnitName>DEGREE_FAHRENHEIT</UnitName></UnitSpecification></ECCustomAttributes>" +
            "    </ECProperty>" +
            "    <ECProperty propertyName=\"Width\" typeName=\"double\" />" +
            "    <ECProperty propertyName=\"Depth\" typeName=\"double\">" +
            "      <ECCustomAttributes><UnitSpecification xmlns=\"Unit_Attributes.01.00\"><UnitName>NO_SUCH_UNIT</UnitName></UnitSpecification></ECCustomAttributes>" +
            "    </ECProperty>" +
            "  </ECClass>" +
            "</ECSchema>";

        readonly IECClass pipeClass;
        readonly IECInstance pipe;
        readonly ECSchemaUnitsManager unitsManager;

        public UnitsTests()
        {
            ECObjects.Initialize();
            UnitInitialization.Initialize();
            IECSchema schema = new ECSchemaXmlStringReader(SchemaXml).Deserialize();
            pipeClass = schema["Pipe"];
            pipe = pipeClass.CreateInstance();
            pipe["Tag"].StringValue = "P-1";
            pipe["Length"].DoubleValue = 10.0;
            pipe["Temperature"].DoubleValue = 212.0;
            pipe["Width"].DoubleValue = 1.0;
            unitsManager = ECSchemaUnitsManager.GetManagerForSchema(schema);
        }

        [Fact]
        public void PropertyValueConvertsFromItsSpecifiedUnit()
        {
            Unit metre = LibraryUnits.Current.GetUnit("METRE");
            Assert.Equal("FOOT", ECSchemaUnitsManager.GetPropertyUnit(pipeClass["Length"]).Name);
            Assert.Equal(3.048, new ECQuantity(unitsManager, pipeClass, pipeClass["Length"], metre).GetValue(pipe), 9);

            // Fahrenheit to Celsius goes through a factor-and-offset unit built on another one.
            Assert.Equal("TEMPERATURE", unitsManager.GetKindOfQuantity(pipeClass["Temperature"]).Name);
            ECQuantity celsius = new ECQuantity(unitsManager, pipeClass, "Temperature", LibraryUnits.Current.GetUnit("DEGREE_CELSIUS"));
            Assert.Equal(100.0, celsius.GetValue(pipe), 9);
        }

        [Fact]
        public void StandardCustomAttributesAreReadFromTheSchema()
        {
            Assert.Equal("Tag", InstanceLabel.GetPropertyName(pipeClass));
            Assert.Equal(7, ClassPriority.Get(pipeClass).Priority);
        }

        [Fact]
        public void MissingUnitsAreReported()
        {
            // A property without a unit specification has no unit to convert from.
            ECQuantity width = new ECQuantity(unitsManager, pipeClass, pipeClass["Width"], LibraryUnits.Current.GetUnit("METRE"));
            Assert.Throws<NullUnitException>(() => width.GetValue(pipe));

            // A unit name the catalogue lacks is refused when nobody may be asked to add it.
            MissingUnitsElementHelper.AlwaysThrowExceptionInsteadOfAskingUser = true;
            try
            {
                Assert.Throws<UnitDoesNotExistException>(() => unitsManager.GetUnit(pipeClass["Depth"]));
            }
            finally
            {
                MissingUnitsElementHelper.Reset();
            }
        }

        /// <summary>A supplement giving Pipe.Length the unit <paramref name="unit"/> at the given precedence.</summary>
        static IECSchema LengthSupplement(string name, string unit, int precedence)
        {
            IECSchema supplemental = new ECSchemaXmlStringReader(
                "<ECSchema schemaName=\"" + name + "\" nameSpacePrefix=\"us\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">" +
                "  <ECSchemaReference name=\"Unit_Attributes\" version=\"01.00\" prefix=\"ua\" />" +
                "  <ECClass typeName=\"Pipe\" isDomainClass=\"True\">" +
                "    <ECProperty propertyName=\"Length\" typeName=\"double\">" +
                "      <ECCustomAttributes><UnitSpecification xmlns=\"Unit_Attributes.01.00\"><UnitName>" + unit + "</UnitName></UnitSpecification></ECCustomAttributes>" +
                "    </ECProperty>" +
                "  </ECClass>" +
                "</ECSchema>").Deserialize();
            SupplementalSchemaMetaData.SetMetadata(supplemental, new SupplementalSchemaMetaData("UnitsTest", 1, 0, precedence, "Units", false));
            // The merge copies attributes through a serializer that needs instance ids.
            supplemental["Pipe"]["Length"].GetCustomAttributes("UnitSpecification").InstanceId = name;
            return supplemental;
        }

        [Fact]
        public void SupplementUnitsMergeByPrecedence()
        {
            pipeClass["Length"].GetCustomAttributes("UnitSpecification").InstanceId = "p";

            // A lower-precedence supplement leaves the schema's own unit.
            IECSchema supplemented = new SupplementedSchemaBuilder().BuildSchema(pipeClass.Schema, new[] { LengthSupplement("SuppA", "METRE", 100) });
            Assert.Equal("FOOT", supplemented["Pipe"]["Length"].GetCustomAttributes("UnitSpecification")["UnitName"].StringValue);

            // Two supplements of equal precedence that give different units conflict.
            Assert.Throws<SchemaMergeException>(() => new SupplementedSchemaBuilder().BuildSchema(pipeClass.Schema,
                new[] { LengthSupplement("SuppA", "METRE", 300), LengthSupplement("SuppB", "INCH", 300) }));
        }
    }
}
