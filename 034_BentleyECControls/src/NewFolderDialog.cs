using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>Asks for the name of a new folder.</summary>
    public class NewFolderDialog : ColumnRenameForm
        {
        public string NewFolderName
            {
            get { return ColumnName; }
            set { ColumnName = value; }
            }
        }
    }
