/*
 * Exposes a ColorDisplayFormat, Argb or KnownColor, that sets how a field's colors are shown.
 */
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    public interface IColorFieldDefinition
    {
        ColorDisplayFormat ColorDisplayFormat { get; }
    }
}
