using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Xunit;

namespace Bentley.DesignSync.Interfaces.Tests
{
    /// <summary>
    /// The application settings that the DesignSync components share.
    /// </summary>
    public class ApplicationSettingsTests
    {
        [Fact]
        public void SettingsAreSavedAndReadBackWithChangeEvents()
        {
            var saved = new ApplicationSettings();
            saved["PrimarySchemaNames"] = "Plant";
            saved["WindowSize"] = new Size(800, 600);
            var stream = new MemoryStream();
            saved.Serialize(stream);
            stream.Position = 0;

            var settings = new ApplicationSettings();
            settings["Stale"] = 1;
            var changed = new List<string>();
            bool cleared = false;
            settings.KeyValueChanged += (s, e) => changed.Add(e.Key);
            settings.CollectionCleared += (s, e) => cleared = true;
            settings.ReplaceAll(stream);

            Assert.True(cleared);
            Assert.Equal(new[] { "PrimarySchemaNames", "WindowSize" }, changed.ToArray());
            Assert.False(settings.ContainsKey("Stale"));
            Assert.Equal("Plant", settings["PrimarySchemaNames"]);
            Assert.Equal(new Size(800, 600), settings["WindowSize"]);
            var copied = new List<string>();
            foreach (KeyValuePair<string, object> pair in settings)
                copied.Add(pair.Key);
            Assert.Equal(2, copied.Count);
        }

        [Fact]
        public void UnreadableOrMissingSettingsAreRefusedAndKeepTheCurrentOnes()
        {
            var settings = new ApplicationSettings();
            settings["PrimarySchemaNames"] = "Plant";

            Assert.ThrowsAny<SerializationException>(() => settings.ReplaceAll(new MemoryStream(Encoding.UTF8.GetBytes("not settings"))));
            Assert.Throws<ArgumentNullException>(() => settings.ReplaceAll((Stream) null));
            Assert.Equal("Plant", settings["PrimarySchemaNames"]);
        }
    }
}
