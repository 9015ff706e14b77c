using System;
using Bentley.Exceptions;

namespace Bentley.UI.Controls.WinForms {
    /// <summary>
    /// Type-agnostic wrapping of how one column is to be represented and display.
    /// </summary>
    public class MultiColumnListBoxColumn {

        #region instance fields

        private string m_displayLabel;
        private MultiColumnListBoxColumnSizeType m_columnSizeType;
        /// <summary>
        /// The bias starts at 1.0. A fixed width of 0 only lasts until FixedWidth is set, because
        /// the setter rejects 0. The size type starts at the enum's default value.
        /// </summary>
        private double m_widthBias = 1.0;
        private int m_fixedWidth = 0;
        #endregion

        #region events

        /// <summary>
        /// Event that is triggered when the <see cref="DisplayLabel"/> value has been changed
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Occurs when the sizing mode or width bias changes.
        /// </summary>
        public event EventHandler SizeConfigurationChanged;

        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the display label for this column.
        /// </summary>
        public virtual string DisplayLabel {
            get { return m_displayLabel; }
            set {
                // An equal value returns early, so TextChanged fires only on a real change. The
                // constructor never raises it.
                if (value == m_displayLabel) {
                    return;
                    }
                m_displayLabel = value;
                OnTextChanged( EventArgs.Empty );
                }
            }

        /// <summary>
        /// Gets or sets the column size type.
        /// </summary>
        public virtual MultiColumnListBoxColumnSizeType ColumnSizeType {
            get { return m_columnSizeType; }
            set {
                if (value == m_columnSizeType) {
                    return;
                    }
                m_columnSizeType = value;
                OnSizeConfigurationChanged( EventArgs.Empty );
                }
            }

        /// <summary>
        /// The proportion of the total width of the control that this width should be. E.g. 3.0-to-1.0 sized columns would eat up 75/25% of the control width.
        /// <para/>
        /// The minimum is bounded by how wide the column must be to fit all of its text in a single line.
        /// <para/>
        /// NOTE: setting this value automatically sets <see cref="ColumnSizeType"/> to <see cref="MultiColumnListBoxColumnSizeType.Proportional"/>.
        /// </summary>
        public virtual double WidthBias {
            get { return m_widthBias; }
            set {
                // This check comes before validation and mode switching. Assigning the current
                // bias, for example 1.0 while in Fixed mode, leaves ColumnSizeType unchanged.
                if (value == m_widthBias) {
                    return;
                    }
                if (value <= 0.0) {
                    // Zero and negative biases are rejected.
                    throw new System.ArgumentOutOfRangeException( "WidthBias" );
                    }
                m_widthBias = value;
                // Writing the field directly rather than the property raises
                // SizeConfigurationChanged only once per assignment.
                m_columnSizeType = MultiColumnListBoxColumnSizeType.Proportional;
                OnSizeConfigurationChanged( EventArgs.Empty );
                }
            }

        /// <summary>
        /// The fixed with in pixels of this column. NOTE: setting this value automatically sets <see cref="ColumnSizeType"/> to <see cref="MultiColumnListBoxColumnSizeType.Fixed"/>.
        /// </summary>
        public virtual int FixedWidth {
            get { return m_fixedWidth; }
            set {
                if (value == m_fixedWidth) {
                    // As with WidthBias, assigning the current width does not switch the column to
                    // Fixed.
                    return;
                    }
                if (value <= 0) {
                    // Widths must be at least 1 pixel.
                    throw new System.ArgumentOutOfRangeException( "FixedWidth" );
                    }
                m_fixedWidth = value;
                m_columnSizeType = MultiColumnListBoxColumnSizeType.Fixed;
                OnSizeConfigurationChanged( EventArgs.Empty );
                }
            }
        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a MultiColumnListBoxColumn with the given display label.
        /// </summary>
        /// <param name="displayLabel">The display label for this column.</param>
        public MultiColumnListBoxColumn( string displayLabel ) {
            m_displayLabel = displayLabel;
            }

        /// <summary>
        /// Creates a MultiColumnListBoxColumn.
        /// </summary>
        public MultiColumnListBoxColumn()
            : this( null ) {
            }
        #endregion

        #region methods
        /// <summary>
        /// Raises the <see cref="TextChanged"/> event
        /// </summary>
        /// <param name="args">Arguments for raised event</param>
        protected virtual void OnTextChanged( EventArgs args ) {
            // A null delegate means no handler is attached, so nothing is raised.
            if (TextChanged != null) {
                TextChanged( this, args );
                }
            }

        /// <summary>
        /// Raises the <see cref="SizeConfigurationChanged"/> event
        /// </summary>
        /// <param name="args">Arguments for raised event</param>
        protected virtual void OnSizeConfigurationChanged( EventArgs args ) {
            if (SizeConfigurationChanged != null) {
                SizeConfigurationChanged( this, args );
                }
            }
        #endregion
        }
    }
