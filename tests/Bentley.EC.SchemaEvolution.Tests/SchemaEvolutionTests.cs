/*
 * Drives a change-tracking schema editor over schemas read from one inline XML. The first test
 * renames the schema, then finalizes against a graph of an untouched copy and checks the map and
 * the new version. The second test shows that, in the default mode, the previous name is recorded
 * in a supplemental schema named after the new name and not in the primary schema. The third test
 * checks what is thrown for an unknown schema and for an invalid name.
 */
using System.Linq;
using Bentley.EC.SchemaEvolution;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.ECObjects.XML;
using Xunit;
using SchemaGraphFactory = Bentley.ECObjects.Transformation.SchemaGraphFactory;

namespace Bentley.EC.SchemaEvolution.Tests
    {
    /// <summary>
    /// The change-tracking schema editor as a program uses it: it opens its own connection to the class editor
    /// plug-in over the schemas it is given, renames through MetaSchema instances and versions on finalizing.
    /// </summary>
    public class SchemaEvolutionTests
        {
        /// <summary>
        /// One class with one int property; the schema's full name is "Shop.01.00".
        /// </summary>
        private const string SchemaXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ECSchema schemaName=""Shop"" nameSpacePrefix=""sh"" version=""01.00"" xmlns=""http://www.bentley.com/schemas/Bentley.ECXML.2.0"">
  <ECClass typeName=""Widget"" isDomainClass=""True"">
    <ECProperty propertyName=""Size"" typeName=""int"" />
  </ECClass>
</ECSchema>";

        /// <summary>
        /// Each call deserializes a new schema object, so the baseline and the edited schema are
        /// separate objects.
        /// </summary>
        private static IECSchema ReadSchema () => new ECSchemaXmlStringReader (SchemaXml).Deserialize ();

        [Fact]
        public void RenamedSchema_IsTrackedAndFinalizesWithTheNextMajorVersion ()
            {
            IECSchema original = ReadSchema ();
            IECSchema edited = ReadSchema ();
            // The untouched original serves as the baseline for finalizing. The PrimarySchema save
            // location keeps the tracking attributes on the edited schema itself.
            ChangeTrackingSchemaEditor editor = new ChangeTrackingSchemaEditor (TrackingAttributeSaveLocation.PrimarySchema, edited);

            // The arguments are the current full name, the new name and the new display label. The
            // version stays at 01.00 until the schema is finalized.
            Assert.True (editor.RenameSchema ("Shop.01.00", "Store", "Store front"));
            Assert.Equal ("Store.01.00", edited.FullName);
            Assert.Equal ("Store front", edited.DisplayLabel);

            // Comparing against the original's graph, finalizing moves the renamed schema from
            // 01.00 to the next major version, giving "Store.02.00".
            SchemaMapCollection maps = editor.FinalizeAndAutoVersion (SchemaGraphFactory.Create (original));

            // Single also requires that exactly one map starts from the old full name.
            SchemaMap map = maps.Cast<SchemaMap> ().Single (m => m.SourceSchemaFullName == "Shop.01.00");
            Assert.Equal ("Store.02.00", map.TargetSchemaFullName);
            Assert.Equal (MappingType.Renamed, map.MappingType);
            Assert.Equal ("Store.02.00", edited.FullName);
            Assert.True ((bool) edited.GetLocalCustomAttributes ("SchemaChangeTrackingState")["IsFinalizedForRelease"].NativeValue);
            }

        [Fact]
        public void RenameInTheDefaultMode_IsRecordedInTheChangeTrackingSupplemental_WhichFollowsTheNewName ()
            {
            IECSchema edited = ReadSchema ();
            // No save location is given here, and the tracking data ends up in a supplemental
            // schema.
            ChangeTrackingSchemaEditor editor = new ChangeTrackingSchemaEditor (edited);

            editor.RenameSchema ("Shop.01.00", "Store");

            // The supplemental's name is the new schema name followed by
            // "_Supplemental_ChangeTracking", at version 01.00.
            IECSchema tracking = editor.SchemaGraph.AllSchemas.Single (s => s.FullName == "Store_Supplemental_ChangeTracking.01.00");
            SupplementalSchemaMetaData metaData;
            Assert.True (SupplementalSchemaMetaData.TryGetFromSchema (tracking, out metaData));
            Assert.Equal ("Store", metaData.PrimarySchemaName);
            PreviousNameCollection previousNames;
            Assert.True (PreviousNameCollection.TryGetPreviousNames (tracking, out previousNames));
            PreviousName previousName = Assert.Single (previousNames);
            // The record keeps the old name and, as its key, the full name the schema had before
            // the rename.
            Assert.Equal (new[] { "Shop", "Shop.01.00" }, new[] { previousName.OldName, previousName.SchemaFullNameKey });
            Assert.Null (edited.GetPrimaryCustomAttributes ("PreviousNameArray"));
            }

        [Fact]
        public void RenamingAnUnknownSchemaOrToAnInvalidName_Throws ()
            {
            ChangeTrackingSchemaEditor editor = new ChangeTrackingSchemaEditor (ReadSchema ());
            // An unknown full name gives the specific SchemaNotFound. A name that starts with a
            // digit and contains a space gives any ECObjectsException, subclasses included.
            Assert.Throws<ECObjectsException.SchemaNotFound> (() => editor.RenameSchema ("Nowhere.01.00", "Store"));
            Assert.ThrowsAny<ECObjectsException> (() => editor.RenameSchema ("Shop.01.00", "9 Store"));
            }
        }
    }
