namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IFlexGridTableEditorModel: ITableEditorModel
    {
        /// <summary></summary>
        int                         RowHeaderColumnWidthInCharacters { get; }
    }
}
