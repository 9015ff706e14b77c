using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECSystem;

using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation;

using Bentley.Windowing;
using Bentley.UI.Threading;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Container class holding IStatusControl instance. 
    /// </summary>
    public class StatusControlAccessor: NamedValueAccessor<StatusControlAccessor, IStatusControl>
    {
    }

    /// <summary>
    /// Container class holding IMessageControl instance.
    /// </summary>
    public class MessageControlAccessor : NamedValueAccessor<MessageControlAccessor, IMessageControl>
    {
    }
}
