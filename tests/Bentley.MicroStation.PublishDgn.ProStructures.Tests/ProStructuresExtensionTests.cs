using System;
using System.IO;
using System.Linq;
using Bentley.Collections;
using Bentley.DGNECPlugin;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Properties;
using Bentley.Ustn;
using Xunit;

namespace Bentley.MicroStation.PublishDgn.ProStructures.Tests
{
    /// <summary>
    /// The structures extension as the DGN EC plug-in meets it: the extension directory finds it by its [ECExtension]
    /// attribute, and a connection to a model asks it for its persistence strategy.
    /// </summary>
    public class ProStructuresExtensionTests
    {
        /// <summary>Gives the structures schema (as the structures product would): one class, Plates.</summary>
        sealed class StructuresSchemaLocater : IECSchemaLocater
        {
            internal static readonly IECSchema Schema = new ECSchemaXmlStringReader("<ECSchema schemaName=\"ProStructures\" nameSpacePrefix=\"ps\" version=\"02.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">"
                + "<ECClass typeName=\"Plates\" isDomainClass=\"True\" /></ECSchema>").Deserialize();

            public int GetPriority(object context) { return 0; }

            public IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
                return "ProStructures" == schemaName ? Schema : null;
            }
        }

        static ProStructuresExtensionTests()
        {
            ECObjects.ECObjects.AddSchemaLocater(new StructuresSchemaLocater());
            ExtensionDirectory.Initialize();
            ExtensionDirectory.LoadExtension(typeof(DgnECPluginExtension).Assembly.Location);
            ExtensionDirectory.LoadExtension(typeof(ProStructuresDgnECPluginExtension).Assembly.Location);
        }

        /// <summary>A new design file whose model holds one element, carrying an instance of the given schema.</summary>
        static ModelData NewModel(string schemaFullName)
        {
            DesignFileData file = DesignFileData.Create(Path.Combine(Path.GetTempPath(), "prostructures-" + Guid.NewGuid().ToString("N") + ".dgn"));
            file.Models[0].AddElement(new ElementData()).EcInstances.Add("<Plates xmlns=\"" + schemaFullName + "\" instanceID=\"p1\" />");
            return file.Models[0];
        }

        static unsafe RepositoryConnection Open(ModelData model, DgnECConnectionOptions options)
        {
            IExtendedParameters parameters = ExtendedParameters.Create(DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr, (IntPtr)NativeObjects.Ptr<DgnModelRef>(model));
            return RepositoryConnectionServiceFactory.GetService().Open(SessionManager.CreateSession(), DgnECPersistence.PluginID,
                DgnECPersistence.ConnectionLocation_DgnModelRefP_as_IntPtr, options.ConnectionInfoObject, parameters);
        }

        [Fact]
        public void FoundExtensionRegistersItsPropertyEnablerAndStrategyOnConnections()
        {
            ModelData model = NewModel("ProStructures.02.00");
            UstnNativeModule.ActiveModel = model;

            // created as the plug-in creates its extensions: by the extension directory, through the attribute
            DgnECPluginExtension extension = ExtensionDirectory.GetPrivateImplementationsOf<DgnECPluginExtension>().OfType<ProStructuresDgnECPluginExtension>().Single();
            Assert.Single(PropertyManager.Instance.ElementPropertyEnablers.OfType<ProStructuresPropertyEnabler>());

            RepositoryConnection connection = Open(model, new DgnECConnectionOptions());
            DgnRepositoryConnection dgnConnection = Utils.GetDgnRepositoryConnection(connection);
            Assert.Same(StructuresSchemaLocater.Schema, dgnConnection.RegisteredStrategies.OfType<ProStructuresPersistenceStrategy>().Single().HandledSchemas.Single());

            // a model without structures elements: the strategy is there but handles no schema
            DgnRepositoryConnection plain = Utils.GetDgnRepositoryConnection(Open(NewModel("Plant.01.00"), new DgnECConnectionOptions()));
            Assert.Empty(plain.RegisteredStrategies.OfType<ProStructuresPersistenceStrategy>().Single().HandledSchemas);

            // generic-only discovery: the extension adds no strategy
            DgnECConnectionOptions generic = new DgnECConnectionOptions { DiscoverComponentTypes = DiscoverComponentTypesOptions.DiscoverOnlyGenericECPersistence };
            Assert.Empty(Utils.GetDgnRepositoryConnection(Open(model, generic)).RegisteredStrategies.OfType<ProStructuresPersistenceStrategy>());

            // closing the connection tells the strategy, which forgets it: later reference events of it are ignored
            RepositoryConnectionServiceFactory.GetService().Close(connection, null);
            dgnConnection.OnReferenceDetaching(new Bentley.MicroStation.AddIn.ReferenceDetachedEventArgs());
            dgnConnection.OnReferenceDetached(EventArgs.Empty);
        }
    }
}
