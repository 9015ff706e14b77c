using System.Reflection.Emit;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public delegate void ItemsChangedEventHandler(object sender, ItemsChangedEventArgs e);
}
