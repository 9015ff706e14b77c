/*
 * A field definition adding a DateTimeFormat choice and a custom format string.
 */
namespace Bentley.EC.Controls {
    using System;

    public interface IDateTimeFieldDefinition : IFieldDefinition, ILabeled, INamable {
        DateTimeFormat Format { get; }
        String CustomFormat { get; }
    }
}
