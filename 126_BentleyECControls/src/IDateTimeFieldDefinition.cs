namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public interface IDateTimeFieldDefinition: IFieldDefinition
    {
        /// <summary></summary>
        DateTimeFormat          Format { get; }

        /// <summary></summary>
        string                  CustomFormat { get; }
    }
}
