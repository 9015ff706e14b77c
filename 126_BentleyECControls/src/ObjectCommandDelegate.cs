using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public delegate void ObjectCommandDelegate(object aobject);
}
