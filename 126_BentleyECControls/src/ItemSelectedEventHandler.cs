#pragma warning disable 0168

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public delegate void ItemSelectedEventHandler(object sender, ItemSelectedEventArgs e);
}
