using System.Windows.Forms;
using Bentley.ECObjects.Schema;


namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IECPropertyPropertyDescriptor
    {
        /// <summary></summary>
        IECProperty             ECProperty {  get;  }
    }
}
