/*
 * Describes a configuration variable by name and filter, exposing raw and expanded values as
 * read-only.
 */
namespace Bentley.DesignLinks
{
    public interface IConfigurationVariableDescriptor
    {
        string Name{ get; set; }
        string Value{get;}
        string FilterString{ get; set; }

        string ExpandedValue{ get;}
        void Initialize(string configVar, string filter);
    }
}
