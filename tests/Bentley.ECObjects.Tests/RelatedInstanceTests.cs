using Bentley.ECObjects;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Xunit;

namespace Bentley.ECObjects.Tests
{
    /// <summary>
    /// A building "b1" of the schema Site, whose relationship class BuildingHasRooms leads to rooms.
    /// </summary>
    public class RelatedInstanceTests
    {
        readonly ECRelationshipClass hasRooms = new ECRelationshipClass("BuildingHasRooms");
        readonly IECInstance office;

        public RelatedInstanceTests()
        {
            ECSchema site = new ECSchema("Site", 1, 0, "st");
            ECClass building = new ECClass("Building");
            ECClass room = new ECClass("Room");
            hasRooms.Source.AddClass(building);
            hasRooms.Target.AddClass(room);
            foreach (IECClass ecClass in new IECClass[] { building, room, hasRooms })
                site.AddClass(ecClass);
            office = building.CreateInstance();
            office.InstanceId = "b1";
        }

        [Fact]
        public void RemovingARelationshipReportsIt()
        {
            IECRelationshipInstance relationship = (IECRelationshipInstance)hasRooms.CreateInstance();
            ECRelationshipHelper.SetSource(relationship, office);

            Assert.True(office.GetRelationshipInstances().Remove(relationship));
            Assert.DoesNotContain(relationship, office.GetRelationshipInstances());
        }

        [Fact]
        public void AccessorWithoutDirectionFallsBackToItsPseudoInstance()
        {
            ECInstanceList buildings = new ECInstanceList(1);
            buildings.Add(office);

            ECInstanceList related = ECObjectsSymbolProvider.ECSymbolsHelper.GetRelatedInstance(buildings, "BuildingHasRooms, Room:R7");

            Assert.Equal("R7", Assert.Single(related)["Room"].StringValue);
        }
    }
}
