namespace Bentley.Structural.Ism.Editor
    {
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Form for adding user defined sections to database.
    /// </summary>
    public partial class TableSectionForm : System.Windows.Forms.Form
        {
        #region Properties

        /// <summary>
        /// Accessors for standards Organization field.
        /// </summary>
        public string StandardsOrganization
            {
            // Returns the text as typed, with no trimming or check. The designer fills in "AISC"
            // as the default.
            get { return m_standardsOrganization.Text;}
            set { m_standardsOrganization.Text = value; }
            }

        /// <summary>
        /// Accessors for section name field.
        /// </summary>
        public string SectionName
            {
            // Starts empty. Add Section closes the form with OK without any check, so the caller
            // can receive an empty name.
            get { return m_sectionName.Text; }
            set { m_sectionName.Text = value; }
            }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor for form.
        /// </summary>
        public TableSectionForm ()
            {
            InitializeComponent();
            }

        #endregion Constructor

        #region Form Cleanup

        /// <summary>
        /// Component cleanup.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        #endregion Form Cleanup
        }
    }
