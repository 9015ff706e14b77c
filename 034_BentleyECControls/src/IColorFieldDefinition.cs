/*
 * Exposes the ColorDisplayFormat a color field uses; it extends no other interface.
 */
namespace Bentley.EC.Controls {
    public interface IColorFieldDefinition {
        ColorDisplayFormat ColorDisplayFormat { get; }
    }
}
