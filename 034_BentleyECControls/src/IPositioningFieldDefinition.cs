namespace Bentley.EC.Controls {
    /// <summary>
    /// A property editor that's present in a list or has other, similar, positioning semantics, 
    /// such as a spreadsheet cell.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <b><see cref="IPositioningFieldDefinition"/></b> interface extends an 
    /// <b><see cref="IFieldDefinition"/></b> by allowing the UI to provide information for different rows.
    /// </para>
    /// </remarks>
    public interface IPositioningFieldDefinition : IFieldDefinition, ILabeled, INamable {
        /// <summary>
        /// Every per-row call takes the row position as its first argument.
        /// </summary>
        bool GetReadOnlyAt(int aiPosition);
        object GetValueAt(int aiPosition);
        object GetTooltipAt(int aiPosition);
        void SetValueAt(int aiPosition, object aobject);
        /// <summary>
        /// Returns a validation message for the value at that position.
        /// </summary>
        string ValidateAt(int aiPosition, object aobject);
    }
}
