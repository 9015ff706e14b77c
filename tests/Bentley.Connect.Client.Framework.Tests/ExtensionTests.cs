using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Net.Http;
using Bentley.Connect.Client.CloudLib.Tests;
using Bentley.Connect.Client.Extensibility;
using Bentley.Connect.Client.Extensibility.Contracts;
using Xunit;

namespace Bentley.Connect.Client.Framework.Tests
{
    /// <summary>An extension as the client finds it in its extensions folder: it keeps the client it is given.</summary>
    [Export(typeof(IBentleyClientExtension))]
    public class RecordingExtension : IBentleyClientExtension
    {
        public static IExposedBentleyClientFunctionality Client;
        public static int Stops;

        [ImportingConstructor]
        public RecordingExtension(IExposedBentleyClientFunctionality client)
        {
            Client = client;
        }

        public string Name => "Recording";

        public Guid Identifier => new Guid("6f1d2c3b-0a4e-4b59-8c7d-2e1f0a9b8c7d");

        public string Description => "Keeps the client it is given";

        public void Stop()
        {
            Stops++;
        }
    }

    /// <summary>
    /// Extensions: the client loads the assemblies of the "extensions" folder beside it through MEF, hands each
    /// extension its exposed functionality and stops them with its processes.
    /// </summary>
    public class ExtensionTests
    {
        private static readonly string s_extensionFolder =
            Path.Combine(Path.GetDirectoryName(typeof(ExtensionManager).Assembly.Location), "extensions");

        public ExtensionTests()
        {
            DataFolder.Use();
        }

        [Fact]
        public void An_extension_in_the_extensions_folder_is_loaded_given_the_client_and_stopped()
        {
            Directory.CreateDirectory(s_extensionFolder);
            File.Copy(typeof(RecordingExtension).Assembly.Location, Path.Combine(s_extensionFolder, "Recording.Extension.dll"), true);
            try
            {
                RecordingExtension.Client = null;
                RecordingExtension.Stops = 0;

                Manager.LoadExtensions();
                Manager.GetManager().StopProcesses();

                Assert.IsType<BentleyClientConsumablePart>(RecordingExtension.Client);
                Assert.Equal(1, RecordingExtension.Stops);
            }
            finally
            {
                Directory.Delete(s_extensionFolder, true);
            }
        }

        [Fact]
        public void Without_an_extensions_folder_nothing_is_loaded()
        {
            var manager = new ExtensionManager(new BentleyClientConsumablePart());

            manager.LoadExtensions();

            Assert.Equal(0, manager.AvailableNumberOfExtensions);
            Assert.Null(manager.Extensions);
        }

        [Fact]
        public void An_extensions_request_is_not_sent_while_no_user_is_signed_in()
        {
            using (var service = new LocalServer(r => (200, "{}")))
            {
                LocalServer.SetAppSetting("ConnectGatewayRPUrl.20", "https://gateway.test/");
                IExposedBentleyClientFunctionality client = new BentleyClientConsumablePart();

                Assert.Throws<ArgumentNullException>(() => client.ProcessRequest(new HttpRequestMessage(HttpMethod.Get, service.Url + "/extension/data")));
                Assert.Empty(service.Requests);
            }
        }
    }
}
