using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Client.CloudLib.Model
{
    /// <summary>
    /// A named value of a project share file; IsDeleted marks one to remove.
    /// </summary>
    public class CustomProperty : ICustomProperty
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public bool IsDeleted { get; set; }
    }
}
