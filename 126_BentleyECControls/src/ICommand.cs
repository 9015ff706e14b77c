using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface ICommand: IEditLabeled
    {
        /// <summary></summary>
        void                    Execute();

        /// <summary></summary>
        void                    Execute(object aobject);
    }
}
