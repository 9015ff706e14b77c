namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Abstract base class for IECContextMenuEntry
    /// </summary>
    public abstract class ECContextMenuEntry : IECContextMenuEntry
        {
        /// <summary>
        /// The name and display label can be set after construction. Enabled, priority and the two
        /// break flags are fixed by the constructor.
        /// </summary>
        private string m_name;
        private string m_displayLabel;
        private int m_priority;
        private bool m_enabled;
        private bool m_breakBefore;
        private bool m_breakAfter;
        /// <summary>
        /// Checked is not a constructor argument, so every entry starts unchecked until Checked is
        /// set.
        /// </summary>
        private bool m_checked;
        /// <summary>
        /// This may be null for a top-level entry. It is stored as given and never checked.
        /// </summary>
        private IECContextMenuEntry m_parentMenuEntry;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECContextMenuEntry" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="displayLabel">The display label.</param>
        /// <param name="priority">The priority.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="breakBefore">if set to <c>true</c> [break before].</param>
        /// <param name="breakAfter">if set to <c>true</c> [break after].</param>
        /// <param name="parentMenuEntry">The parent menu entry.</param>
        public ECContextMenuEntry (string name, string displayLabel, int priority,
            bool enabled, bool breakBefore, bool breakAfter, IECContextMenuEntry parentMenuEntry)
            {
            // Nothing is validated here, so null names and labels and any priority value are
            // accepted.
            this.m_name = name;
            this.m_displayLabel = displayLabel;
            this.m_priority = priority;
            this.m_enabled = enabled;
            this.m_breakBefore = breakBefore;
            this.m_breakAfter = breakAfter;
            this.m_parentMenuEntry = parentMenuEntry;
            }

        /// <summary>
        /// Gets the parent menu entry.
        /// </summary>
        /// <value>The parent menu entry.</value>
        public IECContextMenuEntry ParentMenuEntry { get { return this.m_parentMenuEntry; } }
        /// <summary>
        /// Will be called when activated.
        /// </summary>
        public abstract void Activated ();

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
            {
            get { return this.m_name; }
            set { this.m_name = value; }
            }

        /// <summary>
        /// Gets or sets the display label.
        /// </summary>
        /// <value>The display label.</value>
        public string DisplayLabel
            {
            get { return m_displayLabel; }
            set { m_displayLabel = value; }
            }

        /// <summary>
        /// Gets the state of the enabled.
        /// </summary>
        /// <value>The state of the enabled.</value>
        public bool Enabled
            {
            get { return m_enabled; }
            }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ECContextMenuEntry" /> is checked.
        /// </summary>
        /// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
        public bool Checked
            {
            get { return this.m_checked; }
            set { this.m_checked = value; }
            }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <value>The priority.</value>
        public int Priority
            {
            get { return m_priority; }
            }

        /// <summary>
        /// Gets a value indicating whether [break after].
        /// </summary>
        /// <value><c>true</c> if [break after]; otherwise, <c>false</c>.</value>
        public bool BreakAfter
            {
            get { return m_breakAfter; }
            }

        /// <summary>
        /// Gets a value indicating whether [break before].
        /// </summary>
        /// <value><c>true</c> if [break before]; otherwise, <c>false</c>.</value>
        public bool BreakBefore
            {
            get { return m_breakBefore; }
            }
        }
    }
