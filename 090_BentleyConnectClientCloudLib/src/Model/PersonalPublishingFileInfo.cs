using System;

namespace Bentley.Connect.Client.CloudLib.Model
{
    /// <summary>
    /// A file the user has published: its id, name, size in bytes and time of last change.
    /// </summary>
    public class PersonalPublishingFileInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public DateTime DateLastModified { get; set; }
    }
}
