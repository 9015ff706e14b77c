namespace Bentley.EC.Controls
    {
    using System.Windows.Forms;
    using System.IO;
    using Bentley.Exceptions;

    /// <summary>
    /// A helper class for showing HTML help files.
    /// </summary>
    public class HelpProvider
        {
        private Control m_parentDialog;
        private string m_filePath = string.Empty;

        /// <summary>
        /// Constructor. Throws an exception if the file does not exist.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="fileName"></param>
        /// <param name="filePath"></param>
        public HelpProvider(Control parent, string fileName, string filePath)
            {
            // A backslash is always placed between path and name. A filePath that already ends in
            // one yields a doubled separator.
            string fullpath = filePath + @"\" + fileName;
            if (File.Exists(fullpath))
                {
                m_parentDialog = parent;
                m_filePath = fullpath;
                }
            else
                {
                // The file is checked once, when the object is built. A missing file leaves no
                // usable instance, because the constructor throws.
                m_filePath = string.Empty;
                m_parentDialog = null;
                throw ThrowingPolicy.Apply(new ProgrammerException(LocalizedStrings.HelpFileNotFound));
                }
            }
        /// <summary>
        /// Constructor. Throws an exception if the file does not exist.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="filename"></param>
        public HelpProvider(Control parent, string filename)
            : this(parent, filename, Application.StartupPath)
            {
            }

        /// <summary>
        /// Opens the help file in html help viewer.
        /// </summary>
        public void DisplayContent()
            {
            // Only set when construction succeeded, so this check guards only against state
            // changed after construction.
            if (m_parentDialog != null)
                {
                Help.ShowHelp(m_parentDialog, m_filePath);
                }
            }
        }
    }
