/*
 * A field definition whose Command is typed only as object.
 */
namespace Bentley.EC.Controls {
    public interface ICommandFieldDefinition : IFieldDefinition, ILabeled, INamable {
        object Command { get; }
    }
}
