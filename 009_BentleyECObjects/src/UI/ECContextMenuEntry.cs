using System;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Provides an abstract base implementation of the IECContextMenuEntry interface.
    /// </summary>
    public abstract class ECContextMenuEntry : IECContextMenuEntry
        {
        /// <summary>
        /// Name and DisplayLabel can change after construction; priority, enabled state, separators
        /// and parent are fixed by the constructor.
        /// </summary>
        private string m_name;
        private string m_displayLabel;
        private int m_priority;
        private bool m_enabled;
        private bool m_breakBefore;
        private bool m_breakAfter;
        /// <summary>
        /// Not set by the constructor, so an entry starts unchecked until Checked is assigned.
        /// </summary>
        private bool m_checked;
        /// <summary>
        /// Read back through ParentMenuEntry; it may be null for a top-level entry, since the
        /// constructor accepts whatever is passed.
        /// </summary>
        private IECContextMenuEntry m_parentMenuEntry;

        /// <summary>
        /// Constructs a new instance of the <see cref="ECContextMenuEntry"/> class
        /// </summary>
        /// <param name="name">The <see cref="System.String"/> name of the ECContextMenuEntry.</param>
        /// <param name="displayLabel">The <see cref="System.String"/> label to display for this context menu entry.</param>
        /// <param name="priority">The <see cref="System.Int32"/> priority of this ECContextMenuEntry.</param>
        /// <param name="enabled">The <see cref="System.Boolean"/> enabled state of this ECContextMenuEntry.</param>
        /// <param name="breakBefore">The <see cref="System.Boolean"/> indicating whether or not to draw a separator before this ECContextMenuEntry.</param>
        /// <param name="breakAfter">The <see cref="System.Boolean"/> indicating whether or not to draw a separator after this ECContextMenuEntry.</param>
        /// <param name="parentMenuEntry">The <see cref="IECContextMenuEntry"/> that created the context menu for this ECContextMenuEntry.</param>
        public ECContextMenuEntry
        (
        string name,
        string displayLabel,
        int priority,
        bool enabled,
        bool breakBefore,
        bool breakAfter,
        IECContextMenuEntry parentMenuEntry
        )
            {
            // Values are stored as given, with no null or range checks; a null name or label
            // reaches the menu as is.
            m_name = name;
            m_displayLabel = displayLabel;
            m_priority = priority;
            m_enabled = enabled;
            m_breakBefore = breakBefore;
            m_breakAfter = breakAfter;
            m_parentMenuEntry = parentMenuEntry;
            }

        //
        //  IECContextMenuEntry interface members
        //

        /// <summary>
        /// Gets called when this ECContextMenuEntry is Activated.
        /// </summary>
        /// <remarks>
        /// This method is called when the context menu item is activated e.g., when the user clicks the corresponding menu item.
        /// </remarks>
        public abstract void Activated();

        /// <summary>
        /// Gets the <see cref="IECContextMenuEntry"/> parent of this <see cref="ECContextMenuEntry"/>
        /// </summary>
        public IECContextMenuEntry ParentMenuEntry { get { return m_parentMenuEntry; } }

        /// <summary>
        /// Gets the <see cref="System.String"/> name of this <see cref="ECContextMenuEntry"/>
        /// </summary>
        public string Name { get { return m_name; } set { m_name = value; } }

        /// <summary>
        /// Gets or sets the <see cref="System.String"/> display label for this <see cref="ECContextMenuEntry"/>
        /// </summary>
        public string DisplayLabel { get { return m_displayLabel; } set { m_displayLabel = value; } }

        /// <summary>
        /// Gets the <see cref="Enabled"/>
        /// </summary>
        /// This value is used to enable/disable the corresponding menu item in the display
        /// <value>true if enabled, false is disabled.</value>
        public bool Enabled { get { return m_enabled; } }

        /// <summary>
        /// Gets or sets the <see cref="Checked"/>
        /// </summary>
        public bool Checked { get { return m_checked; } set { m_checked = value; } }

        /// <summary>
        /// Gets the <see cref="Priority"/> for for sorting context menu items.
        /// </summary>
        /// <value>Higher priority scores are shown towards the top of the context menu.</value>
        public int Priority { get { return m_priority; } }

        /// <summary>
        /// Gets the <see cref="BreakAfter"/>value indicating whether or not to insert a separator after this ECContextMenuEntry.
        /// </summary>
        public bool BreakAfter { get { return m_breakAfter; } }

        /// <summary>
        /// Gets the <see cref="BreakBefore"/> value indicating whether or not to insert a separator before this ECContextMenuEntry.
        /// </summary>
        public bool BreakBefore { get { return m_breakBefore; } }

        }
    }
