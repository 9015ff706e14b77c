namespace Bentley.EC.Controls
{
    /// <summary>A column of a table editor model: its field definition and its width.</summary>
    public class ColumnDefinition
    {
        public ColumnDefinition(IFieldDefinition fieldDefinition, int width)
        {
            FieldDefinition = fieldDefinition;
            Width = width;
        }

        public IFieldDefinition FieldDefinition { get; private set; }

        public int Width { get; set; }

        public int WidthInCharacters { get; set; }

        public FieldDataType FieldDataType
        {
            get { return FieldDefinition.FieldDataType; }
        }

        public ColumnDefinitionHorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>Whether cells of this column are read only where no row says otherwise (the new-item row).</summary>
        public bool DefaultReadOnly { get; set; }

        public object GetValueAt(int row)
        {
            return ((IPositioningFieldDefinition)FieldDefinition).GetValueAt(row);
        }

        public void SetValueAt(int row, object value)
        {
            ((IPositioningFieldDefinition)FieldDefinition).SetValueAt(row, value);
        }

        public object GetTooltipAt(int row)
        {
            return ((IPositioningFieldDefinition)FieldDefinition).GetTooltipAt(row);
        }
    }
}
