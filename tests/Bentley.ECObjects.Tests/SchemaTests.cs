using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Xunit;

// The schema locaters of ECObjects (and the standard schemas they load on first use) are process-wide and not
// thread-safe, so the test classes of this assembly run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// A schema "Plant" built in code: a struct "Address", a class "Building" with a struct property and an
    /// int array, a class "Room", and a relationship "BuildingHasRooms" from buildings to rooms.
    /// </summary>
    public class SchemaTests
    {
        readonly ECSchema plant = new ECSchema("Plant", 1, 2, "pl");
        readonly ECClass address = new ECClass("Address", true);
        readonly ECClass building = new ECClass("Building");
        readonly ECClass room = new ECClass("Room");
        readonly ECRelationshipClass hasRooms = new ECRelationshipClass("BuildingHasRooms");

        public SchemaTests()
        {
            address.Add(new ECProperty("Street", ECObjects.StringType));
            building.Add(new ECProperty("Name", ECObjects.StringType));
            building.Add(new ECProperty("Location", address));
            building.Add(new ECProperty("RoomNumbers", new ECArrayType(ECObjects.IntegerType)));
            hasRooms.Source.AddClass(building);
            hasRooms.Target.AddClass(room);
            hasRooms.Strength = StrengthType.Embedding;
            foreach (IECClass ecClass in new IECClass[] { address, building, room, hasRooms })
                plant.AddClass(ecClass);
        }

        [Fact]
        public void SchemaHoldsItsClassesStructArrayAndRelationship()
        {
            Assert.Equal("Plant.01.02", plant.FullName);
            Assert.Equal(4, plant.ClassCount);
            Assert.Same(building, plant.GetClass("Building"));
            Assert.Same(plant, building.Schema);
            Assert.Same(address, Assert.Single(plant.GetStructs()));

            Assert.Same(address, building["Location"].Type);
            IECArrayType roomNumbers = Assert.IsAssignableFrom<IECArrayType>(building["RoomNumbers"].Type);
            Assert.Same(ECObjects.IntegerType, roomNumbers.ElementType);
            Assert.Same(building, building["Name"].ClassDefinition);

            Assert.Same(hasRooms, Assert.Single(plant.GetRelationshipClasses(building, RelationshipEndpoint.Source, null, null)));
            Assert.Empty(plant.GetRelationshipClasses(building, RelationshipEndpoint.Target, null, null));
            Assert.Same(hasRooms, Assert.Single(plant.GetRelationshipClasses(room, RelationshipEndpoint.Either, building, null)));
        }

        [Fact]
        public void HelperSetsSourceOfANewRelationship()
        {
            IECRelationshipInstance buildingHasRooms = (IECRelationshipInstance)hasRooms.CreateInstance();
            IECInstance office = building.CreateInstance();
            office.InstanceId = "b1";

            ECRelationshipHelper.SetSource(buildingHasRooms, office);

            Assert.Same(office, buildingHasRooms.Source);
            Assert.Contains(buildingHasRooms, office.GetRelationshipInstances());
        }

        [Fact]
        public void StructArrayOutsideAnInstanceAddsItsElementStruct()
        {
            IECProperty addresses = new ECProperty("Addresses", new ECArrayType(address));
            ECStructArrayValue array = new ECStructArrayValue(addresses, null);

            Assert.NotNull(array.Add("Address"));
            Assert.Equal(1, array.Count);
        }

        [Fact]
        public void ImageSpecificationFindsAnExtraStateByItsBareName()
        {
            var hover = new System.Collections.Generic.Dictionary<string, string> { { "Hover", "HoverIcon" } };
            CustomImageSpecification images = new CustomImageSpecification("Icon", "", "", hover);

            Assert.Equal("HoverIcon", images.GetImageMonikerForState("Hover"));
        }

        [Fact]
        public void DerivedClassOverridesAndFindsBaseSchemaClass()
        {
            ECSchema common = new ECSchema("Common", 1, 0, "cm");
            ECClass asset = new ECClass("Asset");
            asset.Add(new ECProperty("Name", ECObjects.StringType));
            common.AddClass(asset);

            building.AddBaseClass(asset);
            Assert.Same(asset["Name"], building["Name"].BaseProperty);
            Assert.Same(common, Assert.Single(plant.GetReferencedSchemas()));
            Assert.Null(plant.GetClass("Asset", SchemaReferenceSearchType.Local));
            Assert.Same(asset, plant.GetClass("Asset", SchemaReferenceSearchType.BaseClasses));

            room.Name = "Chamber";
            Assert.Same(room, plant["Chamber"]);
            Assert.Null(plant["Room"]);
        }

        [Fact]
        public void NodeTakesAMissingSupplementalFromTheGraphWithItsReferences()
        {
            ECSchema common = new ECSchema("Common", 1, 0, "cm");
            ECClass asset = new ECClass("Asset");
            common.AddClass(asset);
            ECSchema supplemental = new ECSchema("PlantSupp", 1, 0, "ps");
            ECClass extra = new ECClass("Extra");
            extra.AddBaseClass(asset);
            supplemental.AddClass(extra);
            plant.IsSupplemented = true;
            plant.SetSupplementalInfo(new SupplementalSchemaInfo(plant.FullName, new System.Collections.Generic.Dictionary<string, string> { { "PlantSupp.01.00", "Units" } }));

            SchemaGraphNode node = new SchemaGraphNode(plant, null, new SchemaGraphNode[0], new[] { new SchemaGraphNode(supplemental) });

            Assert.Same(supplemental, Assert.Single(node.SupplementalSchemas));
            Assert.Same(common, Assert.Single(node.ReferencedSchemas).PrimarySchema);
        }

        [Fact]
        public void UnknownClassDuplicateAndInvalidNamesAreRejected()
        {
            Assert.Null(plant.GetClass("Tower"));
            Assert.Throws<ECObjectsException.ClassNotFound>(() => ECObjects.ResolveClass("Tower", null, plant));
            Assert.Throws<ECObjectsException.DuplicateClassInSchema>(() => plant.AddClass(new ECClass("Room")));
            ECObjectsException invalid = Assert.Throws<ECObjectsException.InvalidECNameException>(() => new ECProperty("Room Number", ECObjects.IntegerType));
            Assert.Contains("Room Number", invalid.Message);
        }

        [Fact]
        public void MergedSchemaKeepsPartialBaseClassAndForeignStructProperty()
        {
            ECSchema extra = new ECSchema("PlantExtra", 1, 0, "px");
            ECClass tower = new ECClass("Tower");
            tower.Add(new ECProperty("Location", address));
            ECClass annex = new ECClass("Annex");
            annex.AddBaseClass(tower);
            extra.AddClass(annex);
            extra.AddClass(tower);

            IECSchema merged = new SchemaMerger().MergePartialSchemas(new IECSchema[] { extra }, "Merged", 1, 0, "mg");

            Assert.Same(merged["Tower"], Assert.Single(merged["Annex"].BaseClasses));
            Assert.Same(address, merged["Tower"]["Location"].Type);
        }
    }
}
