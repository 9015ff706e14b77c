using System.Collections.ObjectModel;

namespace Bentley.EC.Controls
{
    /// <summary>The commands a composite command or a field offers.</summary>
    public class CommandItemCollection : Collection<ICommandItem>
    {
    }
}
